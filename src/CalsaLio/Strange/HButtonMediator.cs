namespace CalsaLio.Strange
{
    /// <summary>
    /// A mediator for a button view: a click calls OnClick. Show and Hide take no arguments, so they
    /// can be signal listeners.
    /// </summary>
    public abstract class HButtonMediator<T> : HMediator<T> where T : HButton
    {
        public override void OnRegister()
        {
            view.OnClick += OnClick;
        }

        public override void OnRemove()
        {
            view.OnClick -= OnClick;
        }

        protected virtual void OnClick()
        {
        }

        public void Show()
        {
            view.Show();
        }

        public void Hide()
        {
            view.Hide();
        }
    }
}
