/*
 * Shows the remove-ads button only when the config enables it, ads are on and the RemoveAds
 * product can be bought, and starts that purchase on click. It hides the button whenever
 * OnProductProceedSignal carries a RemoveAds entry. Subclasses call ShowConditionally again at
 * other moments.
 */
namespace CalsaLio.Purchases.Implementation.RemoveAds
{
	using Ads.API.Models;
	using API;
	using Config;
	using Signals;
	using Strange;

	public class RemoveAdsButtonMediator : HButtonMediator<RemoveAdsButton>
	{
		[Inject]
		protected IPurchasesModel purchasesModel;

		[Inject]
		protected IAdsEnabledModel adsModel;

		[Inject]
		protected IConfigService config;

		[Inject]
		protected OnProductProceedSignal onProductProceed;

		private RemoveAdsConfig adsConfigCache;


		/// <summary>
		/// Loaded from the config service on first read and cached, so later reads skip the lookup.
		/// </summary>
		private RemoveAdsConfig adsConfig
		{
			get
			{
				if (adsConfigCache == null)
				{
					adsConfigCache = config.GetConfig<RemoveAdsConfig>();
				}

				return adsConfigCache;
			}
		}


		public override void OnRegister()
		{
			base.OnRegister();
			// Checked once at registration; product availability is false if the store has not
			// finished initializing yet.
			ShowConditionally();
			onProductProceed.AddListener(TryHide);
		}


		public override void OnRemove()
		{
			base.OnRemove();
			onProductProceed.RemoveListener(TryHide);
		}


		protected override void OnClick()
		{
			purchasesModel.BuyProduct(ProductIdType.RemoveAds);
		}

		protected void ShowConditionally()
		{
			if (adsConfig.IsButtonEnabled && adsModel.IsAdsEnabled &&
				purchasesModel.IsProductAvailable(ProductIdType.RemoveAds))
			{
				view.Show();
			}
			else
			{
				view.Hide();
			}
		}

		private void TryHide(ProductInfo productInfo)
		{
			if (productInfo != null && productInfo.idType.Equals(ProductIdType.RemoveAds))
			{
				view.Hide();
			}
		}
	}
}
