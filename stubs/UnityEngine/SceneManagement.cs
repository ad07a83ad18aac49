// Stand-in for UnityEngine.SceneManagement (scenes are registered by EngineHost.RegisterScene as code that builds them).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public int handle => data?.handle ?? 0;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            if (data != null)
                foreach (var go in Engine.objects)
                    if (!go.destroyed && go.tr.parentT is null && go.sceneData == data) list.Add(go);
            return list.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount => Engine.scenes.Count;

        /// <summary>Builds a registered scene; called from game code it happens at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName, mode);

        /// <summary>Unloads the scene of that name at the start of the next frame, before pending loads.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.UnloadScene(sceneName);
            return new AsyncOperation();
        }

        /// <summary>The loaded (or loading) scene of that name; invalid and not loaded if none.</summary>
        public static Scene GetSceneByName(string name)
        {
            foreach (var s in Engine.scenes) if (s.name == name) return new Scene(s);
            return default;
        }

        public static Scene GetSceneAt(int index) => new Scene(Engine.scenes[index]);
        public static Scene GetActiveScene() => new Scene(Engine.active);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.active = scene.data;
            return true;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);
        internal static void RaiseUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);

        internal static void ClearEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}

namespace UnityEngine
{
    /// <summary>What an asynchronous scene operation returns; nothing here waits on it.</summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
