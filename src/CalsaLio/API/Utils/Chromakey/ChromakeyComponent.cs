/*
 * Base for objects that follow HApi's chromakey state. Subclasses prepare in Init during Awake and
 * set isInitialized only on success; only then does OnEnable subscribe Switch and apply the
 * current state.
 */
using UnityEngine;

namespace CalsaLio.API.Utils.Chromakey
{
    public abstract class ChromakeyComponent : MonoBehaviour
    {
        protected bool isInitialized;

        protected abstract void Init();
        protected abstract void Switch(Color color, bool isEnabled);

        private void Awake()
        {
            Init();
        }

        private void OnEnable()
        {
            if(!isInitialized) return;
            
            HApi.OnChromakeyStateSwitched += Switch;

            Switch(HApi.GetChromakeyColor(), HApi.IsChromakeyEnabled()); //Refresh current state
        }
        
        private void OnDisable()
        {
            // This runs even when OnEnable skipped subscribing; removing a handler that was never
            // added leaves the delegate unchanged.
            HApi.OnChromakeyStateSwitched -= Switch;
        }
    }
}
