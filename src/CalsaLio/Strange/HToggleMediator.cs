namespace CalsaLio.Strange
{
    /// <summary>
    /// A mediator for a toggle view: each change of the toggle calls OnClick with the new value.
    /// </summary>
    public abstract class HToggleMediator<T> : HMediator<T> where T : HToggle
    {
        public override void OnRegister()
        {
            view.OnValueChanged += OnClick;
        }

        public override void OnRemove()
        {
            view.OnValueChanged -= OnClick;
        }

        /// <summary>
        /// Sets the toggle state without calling OnClick.
        /// </summary>
        protected void Setup(bool isOn)
        {
            view.SetIsOn(isOn);
        }

        protected virtual void OnClick(bool value)
        {
        }
    }
}
