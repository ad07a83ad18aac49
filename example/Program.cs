using System;
using System.Collections.Generic;
using System.Globalization;
using CalsaLio.API;
using CalsaLio.Core;
using CalsaLio.Development.API.Models;
using CalsaLio.Score;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>The host: does Unity's part, then reads commands from standard input.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.Start(Options.Parse(args));
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Host.Run(line)) return 0;
            Host.Quit();
            return 0;
        }
    }

    /// <summary>The start options: --platform android|iphone, --editor, --seed N, --data DIR.</summary>
    public class Options
    {
        public RuntimePlatform Platform = RuntimePlatform.Android;
        public bool Editor;
        public int? Seed;
        public string Data = "data";

        public static Options Parse(string[] args)
        {
            var options = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                string next = i + 1 < args.Length ? args[i + 1] : "";
                switch (args[i])
                {
                    case "--platform": options.Platform = next.ToLowerInvariant() == "iphone" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android; i++; break;
                    case "--editor": options.Editor = true; break;
                    case "--seed": options.Seed = int.Parse(next, CultureInfo.InvariantCulture); i++; break;
                    case "--data": options.Data = next; i++; break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }
            return options;
        }
    }

    /// <summary>The Unity player's part: settings, the scenes, the frame loop at a fixed step and the typed commands.</summary>
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Resets the engine, applies the options, registers the scenes, loads "Core" and runs its first frame.</summary>
        public static void Start(Options options)
        {
            EngineHost.Reset();
            EngineHost.Platform = options.Platform;
            EngineHost.IsEditor = options.Editor;
            EngineHost.DataPath = options.Data;
            if (options.Seed.HasValue) EngineHost.SetSeed(options.Seed.Value);
            Scenes.Register();
            SceneManager.LoadScene("Core");
            EngineHost.Step(FrameTime);
        }

        /// <summary>Runs one command (echoed as "> command"); false once the application quits.</summary>
        public static bool Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return true;
            Console.WriteLine("> " + line);
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "tap": EngineHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); break;
                case "click": if (!EngineHost.Click(arg)) Console.WriteLine("no active button " + arg); break;
                case "toggle": if (!EngineHost.Toggle(arg)) Console.WriteLine("no active toggle " + arg); break;
                case "key":
                    if (Enum.TryParse(arg, true, out KeyCode key)) EngineHost.PressKey(key);
                    else Console.WriteLine("unknown key " + arg);
                    break;
                case "focus": EngineHost.Focus(arg == "on"); break;
                case "wait":
                    EngineHost.RunFor(float.Parse(arg, CultureInfo.InvariantCulture), FrameTime);
                    return !EngineHost.QuitRequested;
                case "dev":
                    if (!Binder().GetInstance<IDevCustomActionsModel>().Run(arg)) Console.WriteLine("no developer action " + arg);
                    break;
                case "state": Console.WriteLine(State()); break;
                case "quit": Quit(); return false;
                default: Console.WriteLine("unknown command " + command); return true;
            }
            EngineHost.Step(FrameTime);
            return !EngineHost.QuitRequested;
        }

        /// <summary>Application.Quit, as at the end of the input.</summary>
        public static void Quit()
        {
            if (!EngineHost.QuitRequested) Application.Quit();
        }

        /// <summary>The core context's injection binder.</summary>
        public static strange.extensions.injector.api.IInjectionBinder Binder()
            => ((CoreContext)UnityEngine.Object.FindObjectOfType<CoreContextView>().context).injectionBinder;

        /// <summary>Score, best, games played, soft currency, player, time scale, shown texts, camera and skybox background, active buttons and windows.</summary>
        public static string State()
        {
            var lines = new List<string>
            {
                string.Format(CultureInfo.InvariantCulture, "score {0}, best {1}, games played {2}, soft currency {3}",
                    Binder().GetInstance<IScoreModel>().CurrentScore, HApi.GetBestScore(), HApi.GetGamesPlayedCount(), HApi.GetSoftCurrency())
            };
            if (KeepJumpingSingleton<GameMaster>.Instance != null)
            {
                var player = GameMaster.Player;
                var p = player.transform.position;
                lines.Add(string.Format(CultureInfo.InvariantCulture, "player ({0:0.##}, {1:0.##}, {2:0.##}) {3}", p.x, p.y, p.z, player.IsDead ? "dead" : "alive"));
            }
            lines.Add("time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
            var texts = new List<string>();
            foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
                if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text)
                    && text.GetComponentInParent<UnityEngine.UI.Button>() == null && text.GetComponentInParent<UnityEngine.UI.Toggle>() == null)
                    texts.Add(text.name + " \"" + text.text + "\"");
            lines.Add("texts: " + (texts.Count > 0 ? string.Join(", ", texts) : "none"));
            if (Camera.main != null) lines.Add("camera background " + Camera.main.backgroundColor);
            if (Scenes.Skybox != null) lines.Add("background " + Scenes.Skybox.GetColor("_Tint"));
            var buttons = new List<string>();
            foreach (var button in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
                if (button.isActiveAndEnabled && button.interactable) buttons.Add(button.name);
            lines.Add("buttons: " + (buttons.Count > 0 ? string.Join(", ", buttons) : "none"));
            var windows = new List<string>();
            foreach (var window in UnityEngine.Object.FindObjectsOfType<CalsaLio.Windows.Window>()) windows.Add(window.GetType().Name);
            lines.Add("windows: " + (windows.Count > 0 ? string.Join(", ", windows) : "none"));
            return string.Join(Environment.NewLine, lines);
        }
    }
}
