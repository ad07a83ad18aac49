/*
 * Keeps a UI element clear of the banner: a show signal shifts it vertically by the reported
 * height, and a hide signal moves it back.
 */
using CalsaLio.Ads.API.Signals;
using CalsaLio.Strange;
using CalsaLio.Utils.UI;

namespace CalsaLio.Ads.Implementation.Mediators
{
    internal class FittingPositionForBannerMediator : HMediator<VerticalPositionChanger>
    {
        [Inject] private BannerShowSignal bannerShowSignal;
        [Inject] private BannerHideSignal bannerHideSignal;

        public override void OnRegister()
        {
            bannerShowSignal.AddListener(BannerShow);
            bannerHideSignal.AddListener(BannerHide);
        }

        private void BannerHide()
        {
            view.UndoMovement();
        }

        private void BannerShow(float height)
        {
            // Undoing first makes repeated show signals replace the offset rather than stack, so
            // two shows of 100 leave a shift of 100, not 200.
            view.UndoMovement();
            view.MoveVerticalBy(height);
        }

        public override void OnRemove()
        {
            bannerShowSignal.RemoveListener(BannerShow);
            bannerHideSignal.RemoveListener(BannerHide);
        }
    }
}
