using UnityEngine;

namespace CalsaLio.API
{
    /// <summary>
    /// The chroma-key mode: whether it is on and the colour that replaces backgrounds.
    /// </summary>
    public interface IChromakeyModel
    {
        bool IsEnabled { get; }
        Color Color { get; }

        void SetEnabled(bool isEnabled);
        void Switch();
        void Init();
    }
}
