using CalsaLio.Utils.Extensions;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaLio.Strange
{
    /// <summary>
    /// A toggle view: changes of its Toggle raise OnValueChanged with the new value.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public class HToggle : View
    {
        public event UnityAction<bool> OnValueChanged;

        protected override void Awake()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(ValueChanged);
            base.Awake();
        }

        /// <summary>
        /// Sets the toggle without raising OnValueChanged.
        /// </summary>
        public void SetIsOn(bool isOn)
        {
            GetComponent<Toggle>().SetIsOnWithoutNotify(isOn);
        }

        private void ValueChanged(bool isOn)
        {
            OnValueChanged.Dispatch(isOn);
        }
    }
}
