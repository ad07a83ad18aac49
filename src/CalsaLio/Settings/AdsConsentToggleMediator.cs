/*
 * Sets the toggle from the stored ads consent before base registration. On each change it saves
 * the new value and passes it to the fullscreen ads model.
 */
namespace CalsaLio.Settings
{
	using Ads.API.Models;
	using GDPR.API;
	using Strange;

	public class AdsConsentToggleMediator : HToggleMediator<AdsConsentToggle>
	{
		[Inject]
		private IFullscreenAdsModel fullscreenAdsModel;


		public override void OnRegister()
		{
			Setup(PlayerConsents.GetAdsConsent());

			base.OnRegister();
		}


		protected override void OnClick(bool value)
		{
			PlayerConsents.SetAdsConsent(value);
			fullscreenAdsModel.SetConsent(value);
		}
	}
}
