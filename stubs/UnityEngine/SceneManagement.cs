// Stand-in for UnityEngine.SceneManagement (scenes are registered by EngineHost.RegisterScene as code that builds them).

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

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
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
    }
}

namespace UnityEngine
{
    /// <summary>What an asynchronous scene operation returns; nothing here waits on it.</summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
