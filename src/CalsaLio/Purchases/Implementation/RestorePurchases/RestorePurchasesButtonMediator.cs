namespace CalsaLio.Purchases.Implementation.RestorePurchases
{
	using API;
	using Strange;
	using UnityEngine;
	using Utils;

	public class RestorePurchasesButtonMediator : HButtonMediator<RestorePurchasesButton>
	{
		[Inject]
		private IPurchasesModel purchasesModel;


		public override void OnRegister()
		{
			base.OnRegister();
			TryShow();
		}


		protected override void OnClick()
		{
			purchasesModel.RestorePurchases();
		}


		private void TryShow()
		{
			// Shown only on iPhone; Android restores automatically, and the model just logs a
			// warning there.
			if (ApplicationUtil.Platform == RuntimePlatform.IPhonePlayer)
			{
				view.Show();
			}
			else
			{
				view.Hide();
			}
		}
	}
}
