/*
 * Binds both score signals and ScoreModel as cross-context singletons, so every context shares one
 * score and one pair of signals.
 */
namespace CalsaLio.Score
{
	using Strange;

	public class BindScoreCommand : HBindCommand
	{
		public override void Execute()
		{
			injectionBinder.Bind<OnCurrentScoreChangeSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<OnBestScoreChangeSignal>().ToSingleton().CrossContext();
			injectionBinder.Bind<IScoreModel>().To<ScoreModel>().ToSingleton().CrossContext();
		}
	}
}
