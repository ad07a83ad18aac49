/*
 * Holds the visibility settings for the current-score and best-score views. As an AbstractConfig
 * it can be loaded through ConfigService from its JSON file or made as an asset from the Create
 * menu. Callers can read but not replace the two fields.
 */
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.GameplayUI.Config
{
    /// <summary>
    /// One visibility row per score view.
    /// </summary>
    [CreateAssetMenu(fileName = "GameplayUIVisibilityConfig", menuName = "CalsaLio/GameplayUI/GameplayUIVisibilityConfig")]
    public class GameplayUIVisibilityConfig : AbstractConfig
    {
        [SerializeField] private VisibilityData scoreVisibilityData;
        [SerializeField] private VisibilityData bestScoreVisibilityData;

        public VisibilityData ScoreVisibilityData => scoreVisibilityData;
        public VisibilityData BestScoreVisibilityData => bestScoreVisibilityData;
    }
}
