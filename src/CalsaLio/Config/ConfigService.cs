/*
 * Gives each config type one shared instance, loaded on first request and cached by type. The
 * asset path uses the type's short Name, so two config classes with the same name in different
 * namespaces would read the same file. The JSON is written over a freshly created ScriptableObject
 * with FromJsonOverwrite, so fields missing from the file keep their default values.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Config
{
    /// <summary>
    /// Loads each config once from the JSON text asset Resources/Configs/&lt;type name&gt; and keeps
    /// it; a type without a file gives null.
    /// </summary>
    [UsedImplicitly]
    public class ConfigService : IConfigService
    {
        private const string CONFIGS_PATH = "Configs/";

        private readonly Dictionary<Type, AbstractConfig> configs = new Dictionary<Type, AbstractConfig>();

        public T GetConfig<T>() where T : AbstractConfig
        {
            AbstractConfig config;

            if (!configs.TryGetValue(typeof(T), out config))
            {
                config = Load<T>();
                // A failed load caches null as well, so a missing file warns only once and later
                // calls return null without trying again.
                configs[typeof(T)] = config;
            }

            return (T)config;
        }

        private static T Load<T>() where T : AbstractConfig
        {
            var asset = Resources.Load<TextAsset>(CONFIGS_PATH + typeof(T).Name);

            if (asset == null)
            {
                Debug.LogWarningFormat("[{0}] No config file for {1}.", nameof(ConfigService), typeof(T).Name);
                return null;
            }

            var config = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(asset.text, config);

            return config;
        }
    }
}
