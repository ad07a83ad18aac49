using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.API
{
    /// <summary>
    /// Starts off with a plain green key colour. Init needs HApi to be initialized, because it
    /// registers the dev action through it.
    /// </summary>
    [UsedImplicitly]
    public class ChromakeyModel : IChromakeyModel
    {
        private const string DEV_ACTION_NAME = "Chromakey";

        public bool IsEnabled { get; private set; }
        public Color Color { get; private set; } = Color.green;

        public void Init()
        {
            HApi.AddCustomDevAction(DEV_ACTION_NAME, Switch);
        }

        public void Switch()
        {
            SetEnabled(!IsEnabled);
        }

        /// <summary>
        /// Chroma-key components follow through HApi.OnChromakeyStateSwitched, which may have no
        /// subscriber, hence the null check.
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            IsEnabled = isEnabled;
            Debug.LogFormat("[ChromakeyModel] Chromakey {0}", isEnabled ? "on" : "off");
            HApi.OnChromakeyStateSwitched?.Invoke(Color, IsEnabled);
        }
    }
}
