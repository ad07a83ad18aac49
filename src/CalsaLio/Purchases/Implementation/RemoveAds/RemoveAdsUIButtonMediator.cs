/*
 * Variant of the remove-ads mediator: Hide runs right after the base visibility check and again on
 * each game restart, and ShowConditionally runs again whenever a game ends.
 */
namespace CalsaLio.Purchases.Implementation.RemoveAds
{
	using Core.Signals;

	public class RemoveAdsUIButtonMediator : RemoveAdsButtonMediator
	{
		[Inject]
		private GameEndSignal gameEndSignal;

		[Inject]
		private GameRestartSignal gameRestart;


		public override void OnRegister()
		{
			base.OnRegister();
			Hide();
			gameEndSignal.AddListener(ShowConditionally);
			gameRestart.AddListener(Hide);
		}


		public override void OnRemove()
		{
			base.OnRemove();
			gameEndSignal.RemoveListener(ShowConditionally);
			gameRestart.RemoveListener(Hide);
		}
	}
}
