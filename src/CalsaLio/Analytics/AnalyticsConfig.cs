/*
 * Config asset with settings for two analytics services, where some fields fall back to defaults
 * when left empty.
 */
using System;
using CalsaLio.Config;
using CalsaLio.Utils;
using UnityEngine;

namespace CalsaLio.Analytics
{
    [CreateAssetMenu(fileName = "AnalyticsConfig.asset",
        menuName = "CalsaLio/Analytics/AnalyticsConfig")]
    public class AnalyticsConfig : AbstractConfig
    {
        public HBIAnalyticsConfig HBI;
        public AFAnalyticsConfig AppsFlyer;
    }

    [Serializable]
    public class HBIAnalyticsConfig
    {
        private const string DEFAULT_PROJECT_NAME = "hb";

        [SerializeField] private string projectName = string.Empty;
        [SerializeField] private string sku = string.Empty;

        /// <summary>
        /// A null or empty projectName falls back to DEFAULT_PROJECT_NAME.
        /// </summary>
        public string ProjectName =>
            string.IsNullOrEmpty(projectName) ? DEFAULT_PROJECT_NAME : projectName;

        /// <summary>
        /// A null or empty sku falls back to GameName.FromBundleID.
        /// </summary>
        public string Sku =>
            string.IsNullOrEmpty(sku) ? GameName.FromBundleID : sku;
    }

    [Serializable]
    public class AFAnalyticsConfig
    {
        public string devKey = string.Empty;
    }
}
