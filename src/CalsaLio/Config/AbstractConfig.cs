using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.Config
{
    /// <summary>
    /// Base of the config assets read through IConfigService. OnChanged passes the config itself.
    /// </summary>
    public abstract class AbstractConfig : ScriptableObject
    {
        public event UnityAction<AbstractConfig> OnChanged;
    }
}
