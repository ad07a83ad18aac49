namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// Shown with the continue button; a click ends the game.
    /// </summary>
    public class NoThanksButtonMediator : ContinueOfferButtonMediator<NoThanksButton>
    {
        protected override void OnClick()
        {
            // The game-end listener then hides this button.
            gameEnd.Dispatch();
        }
    }
}
