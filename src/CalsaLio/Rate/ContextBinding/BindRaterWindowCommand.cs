/*
 * Wires the rate window. Every GameEndSignal runs ShowRateWindowCommand, and each button view gets
 * several mediators, so a single click reaches its vote mediator, HButtonSoundMediator,
 * CloseWindowButtonMediator and its analytics mediator together. The close button has no vote
 * mediator.
 */
namespace CalsaLio.Rate.ContextBinding
{
	using Core.Signals;
	using Implementation;
	using Strange;
	using Strange.Audio;
	using Windows;

	public class BindRaterWindowCommand : HBindCommand
	{
		public override void Execute()
		{
			commandBinder.Bind<GameEndSignal>().To<ShowRateWindowCommand>();

			mediationBinder.BindView<API.UpVoteButton>()
				.ToMediator<UpVoteButtonMediator>()
				.ToMediator<HButtonSoundMediator>()
				.ToMediator<CloseWindowButtonMediator>()
				.ToMediator<UpVoteButtonAnalyticsMediator>();

			mediationBinder.BindView<API.DownVoteButton>()
				.ToMediator<DownVoteButtonMediator>()
				.ToMediator<HButtonSoundMediator>()
				.ToMediator<CloseWindowButtonMediator>()
				.ToMediator<DownVoteButtonAnalyticsMediator>();

			mediationBinder.BindView<API.CloseRateWindowButton>()
				.ToMediator<CloseWindowButtonMediator>()
				.ToMediator<HButtonSoundMediator>()
				.ToMediator<CloseRateWindowAnalyticsMediator>();
		}
	}
}
