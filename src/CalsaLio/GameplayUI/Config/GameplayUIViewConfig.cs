using System;
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.GameplayUI.Config
{
    /// <summary>
    /// The gameplay UI's colour per colour type and its font.
    /// </summary>
    [CreateAssetMenu(fileName = "GameplayUIViewConfig", menuName = "CalsaLio/GameplayUI/GameplayUIViewConfig")]
    public class GameplayUIViewConfig : AbstractConfig
    {
        [Serializable]
        public class ColorData
        {
            public GameplayUIColorType type;
            public Color color;
        }

        [SerializeField] private ColorData[] colors;

        /// <summary>
        /// A Resources path, for example "Fonts/Main".
        /// </summary>
        [SerializeField] private string fontName;

        /// <summary>
        /// Loaded on each read; null when no font is set or none is found.
        /// </summary>
        public Font Font => string.IsNullOrEmpty(fontName) ? null : Resources.Load<Font>(fontName);

        /// <summary>
        /// White when the type has no configured colour.
        /// </summary>
        public Color GetColor(GameplayUIColorType type)
        {
            if (colors != null)
            {
                foreach (var data in colors)
                {
                    if (data.type == type) return data.color;
                }
            }

            Debug.LogWarningFormat("[GameplayUIViewConfig] No color for {0}", type);
            return Color.white;
        }
    }
}
