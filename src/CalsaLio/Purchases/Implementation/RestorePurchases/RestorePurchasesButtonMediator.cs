/*
 * Shows the restore button only on iPhone. On click it dispatches one of two signals, depending on
 * whether an iOS restore has already completed, and then calls RestorePurchases.
 */
namespace CalsaLio.Purchases.Implementation.RestorePurchases
{
	using API;
	using Signals.IOS;
	using Strange;
	using UnityEngine;
	using Utils;

	public class RestorePurchasesButtonMediator : HButtonMediator<RestorePurchasesButton>
	{
		[Inject]
		private IPurchasesModel purchasesModel;

		[Inject]
		private OnRestoreClickSignal restoreClick;

		[Inject]
		private OnRestoreClickAfterRestoreSignal restoreClickAfterRestore;

		[Inject]
		private OnIOSRestoreCompleteSignal restoreComplete;

		/// <summary>
		/// Set by the first OnIOSRestoreCompleteSignal and never reset for this mediator; it
		/// decides which click signal is sent.
		/// </summary>
		private bool isRestored;


		public override void OnRegister()
		{
			base.OnRegister();
			restoreComplete.AddListener(OnRestoreComplete);
			TryShow();
		}


		public override void OnRemove()
		{
			base.OnRemove();
			restoreComplete.RemoveListener(OnRestoreComplete);
		}


		protected override void OnClick()
		{
			if (isRestored)
			{
				restoreClickAfterRestore.Dispatch();
			}
			else
			{
				restoreClick.Dispatch();
			}

			purchasesModel.RestorePurchases();
		}


		private void OnRestoreComplete(ProductInfo productInfo)
		{
			isRestored = true;
		}


		private void TryShow()
		{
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
