/*
 * Quits the application when the close button is clicked.
 */
namespace CalsaLio.Quit
{
	using Strange;
	using UnityEngine;

	public class CloseApplicationButtonMediator : HButtonMediator<CloseApplicationButton>
	{
		protected override void OnClick()
		{
			Application.Quit();
		}
	}
}
