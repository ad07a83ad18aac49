/*
 * Config asset with a global banner switch plus one flag per game phase (start, gameplay, continue
 * button, pause, result) that marks whether a banner belongs there.
 */
using System;
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Configs
{
    [CreateAssetMenu(fileName = nameof(BannerAdConfig) + ".asset", menuName = "CalsaLio/Ads/BannerAdConfig")]
    public class BannerAdConfig : AbstractConfig
    {
        [SerializeField] private bool enabled;
        [SerializeField] private BannerPlaces places;

        public bool Enabled => enabled;

        public BannerPlaces Places => places;

        /// <summary>
        /// The fields are public so the Inspector edits each phase flag directly.
        /// </summary>
        [Serializable]
        public struct BannerPlaces
        {
            public bool startPhase;
            public bool gameplayPhase;
            public bool continueButtonPhase;
            public bool pausePhase;
            public bool resultPhase;
        }
    }
}
