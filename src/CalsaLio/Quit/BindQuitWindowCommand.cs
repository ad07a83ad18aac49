/*
 * Binds the close-application button view to its quit mediator and to HButtonSoundMediator.
 */
namespace CalsaLio.Quit
{
	using Strange;
	using Strange.Audio;

	public class BindQuitWindowCommand : HBindCommand
	{
		public override void Execute()
		{
			mediationBinder.BindView<CloseApplicationButton>().ToMediator<CloseApplicationButtonMediator>()
				.ToMediator<HButtonSoundMediator>();
		}
	}
}
