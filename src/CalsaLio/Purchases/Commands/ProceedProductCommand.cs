namespace CalsaLio.Purchases.Commands
{
	using Ads.API.Models;
	using API;
	using Implementation;
	using Implementation.Signals;
	using Strange;

	/// <summary>
	/// Grants a bought or restored product: remove-ads turns the ads off. Then tells that the
	/// product was proceeded.
	/// </summary>
	public class ProceedProductCommand : HCommand
	{
		[Inject]
		private ProductInfo productInfo;

		[Inject]
		private IAdsEnabledModel adsModel;

		[Inject]
		private OnProductProceedSignal onProductProceed;


		public override void Execute()
		{
			if (productInfo.idType == ProductIdType.RemoveAds)
			{
				adsModel.EnableAds(false);
			}

			onProductProceed.Dispatch(productInfo);
		}
	}
}
