using CalsaLio.Windows;

namespace CalsaLio.Feedback.API
{
    /// <summary>
    /// The feedback window opened by a thumbs-down in the rate window.
    /// </summary>
    public class FeedbackWindow : Window
    {
    }
}
