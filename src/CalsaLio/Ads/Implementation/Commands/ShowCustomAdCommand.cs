/*
 * Shows a fullscreen ad at the Custom placement and reports through the injected callback whether
 * it played to the end, true only for a Finished result. While the ad is up the command stays
 * retained; on completion it unsubscribes and releases itself, and if the show is refused it
 * unsubscribes at once.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Models;
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Commands
{
    public class ShowCustomAdCommand : HCommand
    {
        [Inject] private UnityAction<bool> customAction;

        [Inject] private IFullscreenAdsModel fullscreenAdsModel;
        
        public override void Execute()
        {
            // Subscribing before the show request means a completion raised during TryShowAd still
            // reaches this command.
            fullscreenAdsModel.OnAdComplete.AddListener(OnAdComplete);
            var isAdShown = fullscreenAdsModel.TryShowAd(AdPlacement.Custom);
            if (isAdShown)
            {
                Retain();
            }
            else
            {
                Clean();
            }
        }

        private void OnAdComplete(AdResultData resultData)
        {
            // Completions for other placements are ignored, and the command keeps waiting for its
            // own.
            if (resultData.placement != AdPlacement.Custom) return;

            var isAdFinished = resultData.result == AdResult.Finished;
            customAction.Dispatch(isAdFinished);
            Clean();
            Release();

        }

        private void Clean()
        {
            customAction = null;
            fullscreenAdsModel.OnAdComplete.RemoveListener(OnAdComplete);
        }
    }
}
