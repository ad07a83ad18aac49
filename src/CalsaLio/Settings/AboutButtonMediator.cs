/*
 * On each click, asks the window factory for an AboutWindow and shows it.
 */
namespace CalsaLio.Settings
{
	using About;
	using Strange;
	using Windows.Factory;

	public class AboutButtonMediator : HButtonMediator<AboutButton>
	{
		[Inject]
		private WindowFactory windowFactory;


		protected override void OnClick()
		{
			windowFactory.CreateWindow<AboutWindow>().Show();
		}
	}
}
