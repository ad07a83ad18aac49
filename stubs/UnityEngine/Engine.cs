// Stand-in for the Unity engine's runtime core: object registry, messages, activation, destruction, scenes and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A scene's state; prefab roots have none.</summary>
    internal sealed class SceneData
    {
        private static int nextHandle;
        public string name;
        public bool loaded;
        public readonly int handle = ++nextHandle;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Renderer> renderers = new List<Renderer>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<string, LoadSceneMode>> pendingLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static SceneData building, active, dontDestroy;
        internal static int depth;
        private static bool inFrame, quitPending, quitDone;

        // ---- registry and liveness ----

        internal static void Register(GameObject go, SceneData scene)
        {
            go.sceneData = scene;
            objects.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Collider col) colliders.Add(col);
            if (c is Renderer r) renderers.Add(r);
        }

        /// <summary>The scene new objects go to: the one being built, else the active one (made if none).</summary>
        internal static SceneData CurrentScene()
        {
            if (building != null) return building;
            if (active == null)
            {
                active = new SceneData { name = "Untitled", loaded = true };
                scenes.Add(active);
            }
            return active;
        }

        internal static GameObject Root(GameObject go)
        {
            var t = go.tr;
            while (!(t.parentT is null)) t = t.parentT;
            return t.go;
        }

        /// <summary>In a loaded scene (not a prefab, not a scene still being built).</summary>
        internal static bool Live(GameObject go) => !go.destroyed && Root(go).sceneData?.loaded == true;
        private static bool ActiveLive(GameObject go) => go.activeInHierarchy && Live(go);

        internal static List<Object> FindAll(Type type)
        {
            var result = new List<Object>();
            foreach (var go in objects)
            {
                if (go.destroyed || !ActiveLive(go)) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                else foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
            }
            return result;
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc || n == 0) { found = m; break; }
                }
                if (found != null) break;
            }
            return methods[key] = found;
        }

        internal static bool HasMethod(object target, string name) => FindMethod(target.GetType(), name, 0) != null;

        /// <summary>Calls the named method if the target has it; exceptions are logged; an IEnumerator result becomes a coroutine.</summary>
        internal static void Send(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return;
            depth++;
            try
            {
                var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
            finally { Leave(); }
        }

        /// <summary>Ends a call into game code; a quit requested outside a frame happens when the outermost call returns.</summary>
        internal static void Leave()
        {
            depth--;
            if (depth == 0 && !inFrame && quitPending) Quit();
        }

        /// <summary>Runs an action as game code: exceptions are logged.</summary>
        internal static void Guard(Action action)
        {
            depth++;
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Leave(); }
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.isActiveAndEnabled && Live(b.go)) Send(b, name, args);
        }

        // ---- activation ----

        /// <summary>Awake (once) and OnEnable for a hierarchy that became active in a loaded scene.</summary>
        internal static void Activate(GameObject go)
        {
            if (!ActiveLive(go)) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (!go.activeInHierarchy) return;
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.enabled && !b.enableSent && !b.destroyed && go.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
            }
            foreach (var child in go.tr.children.ToArray()) if (child.go.activeSelf) Activate(child.go);
        }

        /// <summary>OnDisable and stopped coroutines for a hierarchy that became inactive.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (var child in go.tr.children.ToArray()) if (child.go.activeSelf) Deactivate(child.go);
        }

        private static readonly HashSet<GameObject> switching = new HashSet<GameObject>();

        /// <summary>As in Unity, an object inside a hierarchy that is being switched on or off cannot be switched meanwhile.</summary>
        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value) return;
            for (var t = go.tr; !(t is null); t = t.parentT)
                if (switching.Contains(t.go))
                {
                    Debug.LogError("GameObject is already being activated or deactivated.");
                    return;
                }
            bool before = ActiveLive(go);
            go.activeSelfFlag = value;
            bool after = ActiveLive(go);
            switching.Add(go);
            try
            {
                if (!before && after) Activate(go);
                else if (before && !after) Deactivate(go);
            }
            finally
            {
                switching.Remove(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || b.go == null || !ActiveLive(b.go)) return;
            if (b.enabled && !b.enableSent)
            {
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                b.enableSent = true;
                Send(b, "OnEnable");
            }
            else if (!b.enabled && b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void SetParent(Transform t, Transform parent, bool stays)
        {
            if (ReferenceEquals(t.parentT, parent)) return;
            if (!(parent is null) && parent.IsChildOf(t))
            {
                Debug.LogError("Cannot make " + t.name + " a child of itself or of its own child.");
                return;
            }
            bool before = ActiveLive(t.go);
            var scene = Root(t.go).sceneData;
            Vector3 wp = t.position, ws = t.lossyScale;
            Quaternion wr = t.rotation;
            t.parentT?.children.Remove(t);
            t.parentT = parent;
            if (parent is null) t.go.sceneData = scene;
            else parent.children.Add(t);
            if (stays)
            {
                t.position = wp;
                t.rotation = wr;
                t.localScale = parent is null ? ws : Transform.Divide(ws, parent.lossyScale);
            }
            bool after = ActiveLive(t.go);
            if (!before && after) Activate(t.go);
            else if (before && !after) Deactivate(t.go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.tr;
            if (type == typeof(RectTransform)) return go.tr as RectTransform ?? ToRect(go);
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type + " to " + go.name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) is null && !req.IsAbstract) AddComponent(go, req);
            if ((typeof(UI.Graphic).IsAssignableFrom(type) || typeof(Canvas).IsAssignableFrom(type)) && !(go.tr is RectTransform)) ToRect(go);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            Register(c);
            Cloner.InitDefaults(c, 0);
            if (c is Behaviour b && ActiveLive(go))
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.enabled && !b.destroyed && !b.enableSent && go.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
            }
            return c;
        }

        /// <summary>Replaces the plain Transform with a RectTransform, keeping parent, children and values.</summary>
        private static RectTransform ToRect(GameObject go)
        {
            var old = go.tr;
            var rt = new RectTransform { go = go, parentT = old.parentT, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            if (!(old.parentT is null)) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var child in rt.children) child.parentT = rt;
            go.components[0] = rt;
            go.tr = rt;
            return rt;
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            // Here the object is only queued with a due time and removed in ProcessDestroys near
            // the end of a Step, after LateUpdate, visibility and end-of-frame coroutines, and a
            // call made outside any Step waits for the next one; Unity destroys such an object
            // after the current Update loop and before rendering.
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) DestroyHierarchy(go, true);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed (" + obj.name + ").");
            else if (obj is Component c)
            {
                if (c is Behaviour b && c.go != null && Live(c.go))
                {
                    if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        private static void DestroyHierarchy(GameObject go, bool messages)
        {
            var all = new List<GameObject>();
            CollectHierarchy(go, all);
            if (messages && Live(go))
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            }
            if (go.destroyed) return;
            go.tr.parentT?.children.Remove(go.tr);
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }
        }

        internal static void CollectHierarchy(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.tr.children) CollectHierarchy(child.go, into);
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = pendingDestroy.FindAll(p => p.Value <= Time.time);
                if (due.Count == 0) break;
                pendingDestroy.RemoveAll(p => p.Value <= Time.time);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        private static void Purge()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            renderers.RemoveAll(o => o.destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.go;
            if (go == null) return;
            if (dontDestroy == null) dontDestroy = new SceneData { name = "DontDestroyOnLoad", loaded = true };
            Root(go).sceneData = dontDestroy;
        }

        // ---- scenes ----

        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // Called outside game code and outside a scene build, the scene here is built at once,
            // before LoadScene returns; Unity always completes a LoadScene call in the next frame.
            if (depth > 0 || building != null) pendingLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
            else DoLoad(name, mode);
        }

        /// <summary>Marks a queued entry as an unload rather than a load.</summary>
        private const LoadSceneMode Unloading = (LoadSceneMode)(-1);

        internal static void UnloadScene(string name) => pendingLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, Unloading));

        private static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == Unloading)
            {
                var loaded = scenes.Find(s => s.name == name);
                if (loaded != null) Unload(loaded);
                return;
            }
            if (mode == LoadSceneMode.Single) foreach (var s in scenes.ToArray()) Unload(s);
            var scene = new SceneData { name = name };
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            var previous = building;
            building = scene;
            Guard(sceneBuilders[name]);
            building = previous;
            scene.loaded = true;
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.tr.parentT is null && go.sceneData == scene) Activate(go);
        }

        internal static void Unload(SceneData scene)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.tr.parentT is null && go.sceneData == scene) DestroyHierarchy(go, true);
            scene.loaded = false;
            scenes.Remove(scene);
            if (active == scene) active = scenes.Count > 0 ? scenes[0] : null;
        }

        // ---- frame ----

        internal static void Step(float dt)
        {
            inFrame = true;
            Time.Advance(dt);
            Input.BeginFrame();
            while (pendingLoads.Count > 0)
            {
                var load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                DoLoad(load.Key, load.Value);
            }
            foreach (var b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || b.destroyed || !b.isActiveAndEnabled || !Live(b.go)) continue;
                b.started = true;
                Send(b, "Start");
            }
            // Only Update and LateUpdate are sent each frame; this stub has no FixedUpdate step,
            // which Unity runs on its fixed timestep before Update.
            RunUpdate("Update");
            Coroutines.Resume(false);
            // Trigger messages come after Update and after the next-frame coroutines here, whereas
            // Unity's physics step, which sends them, runs before Update.
            Physics.UpdateTriggers();
            Guard(() => DG.Tweening.DOTween.EngineUpdate(Time.deltaTime, Time.unscaledDeltaTime));
            RunUpdate("LateUpdate");
            Visibility.Update();
            Coroutines.Resume(true);
            ProcessDestroys();
            Purge();
            Input.EndFrame();
            inFrame = false;
            if (quitPending) Quit();
        }

        private static void RunUpdate(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled && HasMethod(b, name) && Live(b.go)) Send(b, name);
        }

        // ---- quit and reset ----

        internal static void RequestQuit()
        {
            EngineHost.QuitRequested = true;
            if (depth > 0 || inFrame) quitPending = true;
            else Quit();
        }

        /// <summary>OnApplicationQuit to every active behaviour, then every scene object is destroyed with its messages.</summary>
        private static void Quit()
        {
            quitPending = false;
            if (quitDone) return;
            quitDone = true;
            Broadcast("OnApplicationQuit");
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.tr.parentT is null && Live(go)) DestroyHierarchy(go, true);
            Purge();
        }

        internal static void Reset()
        {
            foreach (var go in objects) DestroyHierarchy(go, false);
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            renderers.Clear();
            scenes.Clear();
            sceneBuilders.Clear();
            pendingLoads.Clear();
            pendingDestroy.Clear();
            building = active = dontDestroy = null;
            depth = 0;
            inFrame = quitPending = quitDone = false;
            Coroutines.Clear();
            Physics.Reset();
            Visibility.Reset();
        }
    }

    /// <summary>OnBecameVisible/OnBecameInvisible from the renderers' boxes against the enabled cameras.</summary>
    internal static class Visibility
    {
        private static readonly HashSet<Renderer> visible = new HashSet<Renderer>();

        internal static void Reset() => visible.Clear();

        internal static void Update()
        {
            var cameras = new List<Camera>();
            foreach (var b in Engine.behaviours)
                if (b is Camera c && !c.destroyed && c.isActiveAndEnabled && Engine.Live(c.go)) cameras.Add(c);
            foreach (var r in Engine.renderers.ToArray())
            {
                if (r.destroyed || !r.enabled || !r.go.activeInHierarchy || !Engine.Live(r.go)) { visible.Remove(r); continue; }
                bool now = false;
                foreach (var cam in cameras) if (Sees(cam, r.transform)) { now = true; break; }
                if (now == visible.Contains(r)) continue;
                if (now) visible.Add(r); else visible.Remove(r);
                foreach (var c in r.go.components.ToArray())
                    if (c is Behaviour b && !b.destroyed) Engine.Send(b, now ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        /// <summary>The object's unit box (scaled) in the camera's view volume (orthographic or perspective).</summary>
        private static bool Sees(Camera cam, Transform t)
        {
            var inv = Quaternion.Inverse(cam.transform.rotation);
            // Visibility is judged from a unit cube scaled by lossyScale around the object's
            // position, not from the renderer's real bounds as in Unity, so a mesh larger than
            // that cube or offset from it is seen or missed at other times.
            Vector3 camPos = cam.transform.position, half = t.lossyScale * 0.5f;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                var v = inv * (t.position + t.rotation * corner - camPos);
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            // The near and far limits here are fixed at 0.3 and 1000, whatever the camera's
            // nearClipPlane and farClipPlane are, while Unity culls against the camera's own
            // planes.
            if (max.z < 0.3f || min.z > 1000f) return false;
            // The box's view-space extent is compared with the view's half-size at the box's
            // farthest depth, where a perspective view is widest, so this test can pass where
            // Unity's frustum-plane culling would not.
            float h = cam.orthographic ? cam.orthographicSize : max.z * (float)Math.Tan(cam.fieldOfView * Math.PI / 360.0);
            float w = h * cam.aspect;
            return min.x <= w && max.x >= -w && min.y <= h && max.y >= -h;
        }
    }
}
