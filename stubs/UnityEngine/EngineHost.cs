// Stand-in for the Unity player itself: the host program drives frames, scenes, prefabs and input through this class.
using System;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>What the Unity player does around the game: settings, scenes, prefabs, the frame loop and input.</summary>
    public static class EngineHost
    {
        /// <summary>Application.platform (default Android).</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        /// <summary>Application.isEditor (also Debug.isDebugBuild).</summary>
        public static bool IsEditor { get; set; }
        /// <summary>Where PlayerPrefs and screenshots go (default ./data).</summary>
        public static string DataPath { get; set; } = "data";
        /// <summary>Where Resources.Load finds files (default beside the program, in Resources).</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Seeds UnityEngine.Random.</summary>
        public static void SetSeed(int seed) => Random.InitState(seed);

        /// <summary>Destroys every object (no messages); clears scenes, prefabs, time, input; resets DOTween and StrangeIoC.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Resources.Reset();
            PlayerPrefs.Forget();
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
            DG.Tweening.DOTween.EngineReset();
            strange.extensions.context.impl.Context.EngineReset();
        }

        /// <summary>SceneManager.LoadScene(name) runs build; objects created during it belong to the scene.</summary>
        public static void RegisterScene(string name, Action build) => Engine.sceneBuilders[name] = build;

        /// <summary>A root outside every scene; objects under it get no messages until instantiated.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, false);
            Engine.Register(go, null);
            return go;
        }

        /// <summary>Resources.Load(path) returns it (or, for a component type, that component of it).</summary>
        public static void RegisterPrefab(string path, Object prefab) => Resources.registered[path] = prefab;

        /// <summary>One frame of dt unscaled seconds.</summary>
        public static void Step(float dt) => Engine.Step(dt);

        /// <summary>Frames of dt covering that much unscaled time.</summary>
        public static void RunFor(float seconds, float dt = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>OnPointerDown on every active, enabled behaviour implementing IPointerDownHandler.</summary>
        public static void Tap(Vector2 screenPos)
        {
            Input.mousePosition = screenPos;
            var data = new PointerEventData { position = screenPos, pressPosition = screenPos };
            foreach (var b in Engine.behaviours.ToArray())
                if (b is IPointerDownHandler handler && !b.destroyed && b.isActiveAndEnabled && Engine.Live(b.go))
                    Engine.Guard(() => handler.OnPointerDown(data));
        }

        /// <summary>Invokes onClick of the active, interactable button on an active object of that name; false if none.</summary>
        public static bool Click(string name)
        {
            foreach (UI.Button button in Object.FindObjectsOfType<UI.Button>())
                if (button.name == name && button.isActiveAndEnabled && button.interactable && GroupsAllow(button.transform))
                {
                    Engine.Guard(() => button.onClick.Invoke());
                    return true;
                }
            return false;
        }

        /// <summary>False when a CanvasGroup above (or on) the object is not interactable.</summary>
        private static bool GroupsAllow(Transform t)
        {
            for (; !(t is null); t = t.parentT)
            {
                var group = t.go.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable) return false;
            }
            return true;
        }

        /// <summary>Flips the active toggle of that name (raising onValueChanged); false if none.</summary>
        public static bool Toggle(string name)
        {
            foreach (UI.Toggle toggle in Object.FindObjectsOfType<UI.Toggle>())
                if (toggle.name == name && toggle.isActiveAndEnabled && toggle.interactable && GroupsAllow(toggle.transform))
                {
                    Engine.Guard(() => toggle.isOn = !toggle.isOn);
                    return true;
                }
            return false;
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>OnApplicationFocus(hasFocus) to every active behaviour.</summary>
        public static void Focus(bool hasFocus) => Engine.Broadcast("OnApplicationFocus", hasFocus);
    }
}
