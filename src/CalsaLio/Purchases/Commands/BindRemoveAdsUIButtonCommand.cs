namespace CalsaLio.Purchases.Commands
{
	using Implementation.RemoveAds;
	using Strange;

	public class BindRemoveAdsUIButtonCommand : HBindCommand
	{
		public override void Execute()
		{
			// RemoveAdsUIButtonMediator is a RemoveAdsButtonMediator, so the button gets the
			// purchase on click and the game-phase visibility from one mediator; a second one would
			// buy twice per click.
			mediationBinder.BindView<RemoveAdsButton>().ToMediator<RemoveAdsUIButtonMediator>();
		}
	}
}
