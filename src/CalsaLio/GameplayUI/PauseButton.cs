/*
 * Pause button that records whether it is shown: Show and Hide set IsVisible before running the
 * base animation, so the mediator can check it later.
 */
using CalsaLio.Quit;
using CalsaLio.Strange;



namespace CalsaLio.GameplayUI
{
    public class PauseButton : HButton
    {
        public bool IsVisible { get; private set; }

        public override float Show(float delay = 0f)
        {
            IsVisible = true;
            return base.Show(delay);
        }

        public override float Hide(float delay = 0f, bool shouldAnimate = true)
        {
            IsVisible = false;
            return base.Hide(delay, shouldAnimate);
        }
    }
}
