/*
 * On click, dispatches OnAdCompleteSignal with the button's placement and result under the editor
 * provider ID, standing in for a real ad finishing.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Strange;

namespace CalsaLio.Ads.Implementation.EditorAds
{
    public class EditorAdButtonMediator : HButtonMediator<EditorAdButton>
    {
        [Inject] private OnAdCompleteSignal onAdComplete;

        protected override void OnClick()
        {
            AdResultData data = new AdResultData(view.Placement, view.Result, EditorFullscreenAdsService.EDITOR_PROVIDER_ID);
            onAdComplete.Dispatch(data);
        }
    }
}
