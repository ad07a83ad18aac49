using CalsaLio.Strange;

namespace CalsaLio.Windows
{
    /// <summary>
    /// Hides the window the button sits in when the button is clicked.
    /// </summary>
    public class CloseWindowButtonMediator : HButtonMediator<HButton>
    {
        protected override void OnClick()
        {
            for (var parent = view.transform; parent != null; parent = parent.parent)
            {
                var window = parent.GetComponent<Window>();

                if (window != null)
                {
                    window.Hide();
                    return;
                }
            }
        }
    }
}
