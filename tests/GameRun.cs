using System;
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
        public static void Start(string platformOrNull = null, bool editor = false, bool keepData = false, int seed = 1)
        {
            if (!keepData || DataDir == null)
                DataDir = Path.Combine(Path.GetTempPath(), "kj-tests-" + Guid.NewGuid().ToString("N"));
            // Statics of the game live as long as the process, as in a player; a new start clears them.
            typeof(H.Games.BendyRoad.Player.TutorialController)
                .GetField("firstTimeTutorialPassed", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, false);
            UnityEngine.Purchasing.UnityPurchasing.SetPaidForTests(false);
            var options = new Options { Data = DataDir, Editor = editor, Seed = seed };
            if (platformOrNull == "iphone") options.Platform = RuntimePlatform.IPhonePlayer;
            Capture(() => Host.Start(options));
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

        public static GameMaster Master => GameMaster.Instance;
    }
}
