using System;
using UnityEngine;

namespace CalsaLio.GameplayUI.Config
{
    /// <summary>
    /// Whether a view shows at start, in play, paused, on the result screen and during the
    /// continue offer.
    /// </summary>
    [Serializable]
    public class VisibilityData
    {
        [SerializeField] private bool isVisibleStart;
        [SerializeField] private bool isVisibleGameplay;
        [SerializeField] private bool isVisiblePause;
        [SerializeField] private bool isVisibleResult;
        [SerializeField] private bool isVisibleContinue;

        public bool IsVisibleStart => isVisibleStart;
        public bool IsVisibleGameplay => isVisibleGameplay;
        public bool IsVisiblePause => isVisiblePause;
        public bool IsVisibleResult => isVisibleResult;
        public bool IsVisibleContinue => isVisibleContinue;
    }
}
