using System;
using System.Collections;
using CalsaLio.Ads.Implementation.Services.MoPubService;
using CalsaLio.Config;
using System.IO;
using System.Reflection;
using Example;
using H.Games.KeepJumping.Controllers;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Starts the game through the example host in a fresh data folder, as a new process would,
    /// and runs typed commands while capturing what the game prints.
    /// </summary>
    public static class GameRun
    {
        public static string DataDir { get; private set; }

        /// <summary>A new program start; keepData starts again on the last run's player prefs.</summary>
        public static string Start(string platformOrNull = null, bool editor = false, bool keepData = false, int seed = 1)
        {
            if (!keepData || DataDir == null)
                DataDir = Path.Combine(Path.GetTempPath(), "kj-tests-" + Guid.NewGuid().ToString("N"));
            // Statics live as long as the process, as in a player; a new start clears them.
            ClearStatics(typeof(Host).Assembly, t => true);
            ClearStatics(typeof(CalsaLio.API.HApi).Assembly, t => true);
            ClearStatics(typeof(MoPubManager).Assembly, t => t == typeof(MoPubManager) || t == typeof(MoPubAndroid));
            // The MoPub service keeps its ad implementations in a read-only list: fresh ones, as in a new process.
            var implementations = (IList)typeof(MoPubFullScreenAdsService)
                .GetField("fullscreenImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            for (int i = 0; i < implementations.Count; i++)
                implementations[i] = Activator.CreateInstance(implementations[i].GetType(), true);
            UnityEngine.Purchasing.UnityPurchasing.SetPaidForTests(false);
            var options = new Options { Data = DataDir, Editor = editor, Seed = seed };
            if (platformOrNull == "iphone") options.Platform = RuntimePlatform.IPhonePlayer;
            return Capture(() => Host.Start(options));
        }

        private static void ClearStatics(Assembly assembly, Func<Type, bool> filter)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters || !filter(type)) continue;
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.FieldType == typeof(string)) continue;
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }

        /// <summary>Runs the commands and returns everything printed meanwhile.</summary>
        public static string Run(params string[] lines)
        {
            return Capture(() =>
            {
                foreach (var line in lines) Host.Run(line);
            });
        }

        public static string Capture(Action action)
        {
            var previous = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return writer.ToString();
        }

        public static T Get<T>() => Host.Binder().GetInstance<T>();

        /// <summary>The loaded config of type T, overwritten with the given JSON fields.</summary>
        public static T Config<T>(string json) where T : AbstractConfig
        {
            var config = Get<IConfigService>().GetConfig<T>();
            JsonUtility.FromJsonOverwrite(json, config);
            return config;
        }

        public static void Near(Vector3 expected, Vector3 actual) =>
            Xunit.Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");

        public static GameMaster Master => GameMaster.Instance;
    }
}
