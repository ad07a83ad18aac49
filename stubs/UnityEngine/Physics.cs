// Stand-in for UnityEngine's physics queries (box colliders, raycasts, trigger messages) and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        public Bounds bounds
        {
            get
            {
                GetBox(out var min, out var max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>The world-space axis-aligned box; a plain collider is a point.</summary>
        internal virtual void GetBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        /// <summary>The box of the eight transformed corners (so rotation, scale and parents count).</summary>
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            var t = transform;
            for (int i = 0; i < 8; i++)
            {
                var p = t.TransformPoint(m_Center + new Vector3(
                    (i & 1) == 0 ? -m_Size.x / 2 : m_Size.x / 2, (i & 2) == 0 ? -m_Size.y / 2 : m_Size.y / 2, (i & 4) == 0 ? -m_Size.z / 2 : m_Size.z / 2));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }

        /// <summary>The collider's transform.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                return collider.transform;
            }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        private static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, maxDistance, layerMask, out _);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, maxDistance, layerMask, out hitInfo);

        internal static bool Usable(Collider c)
            => !c.destroyed && c.enabled && c.go != null && c.go.activeInHierarchy && Engine.Live(c.go);

        /// <summary>The nearest collider on the mask (triggers included) whose box the ray enters from outside.</summary>
        private static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            float length = direction.magnitude;
            if (length < 1e-6f) return false;
            var d = direction / length;
            float best = float.PositiveInfinity;
            foreach (var c in Engine.colliders)
            {
                if (!Usable(c) || (layerMask & (1 << c.go.layer)) == 0) continue;
                // Every collider is tested as the world axis-aligned box from GetBox, unlike
                // Unity, which casts against the collider's real shape. A rotated BoxCollider is
                // therefore hit by its larger enclosing box here.
                c.GetBox(out var min, out var max);
                if (!Enter(origin, d, min, max, out float t, out int axis) || t > maxDistance || t >= best) continue;
                best = t;
                var normal = Vector3.zero;
                normal[axis] = d[axis] > 0 ? -1 : 1;
                hit = new RaycastHit { collider = c, point = origin + d * t, normal = normal, distance = t };
            }
            return best < float.PositiveInfinity;
        }

        private static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out int axis)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            t = 0;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                if (t1 > near) { near = t1; axis = i; }
                far = Math.Min(far, t2);
                if (near > far) return false;
            }
            t = near;
            return near >= 0;
        }

        /// <summary>OnTriggerEnter/Exit from box overlaps where one side is a trigger (no Rigidbody needed here).</summary>
        internal static void UpdateTriggers()
        {
            var list = new List<Collider>();
            var mins = new List<Vector3>();
            var maxs = new List<Vector3>();
            foreach (var c in Engine.colliders)
            {
                if (!Usable(c)) continue;
                c.GetBox(out var min, out var max);
                list.Add(c);
                mins.Add(min);
                maxs.Add(max);
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Collider a = list[i], b = list[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y
                        || mins[i].z > maxs[j].z || mins[j].z > maxs[i].z) continue;
                    now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            var before = overlapping;
            overlapping = now;
            // Only enter and exit messages are produced. The OnTriggerStay message, which Unity
            // sends on every physics step while a pair keeps overlapping, is never sent here.
            foreach (var p in now) if (!before.Contains(p)) SendPair("OnTriggerEnter", p.Item1, p.Item2);
            foreach (var p in before)
                if (!now.Contains(p) && Usable(p.Item1) && Usable(p.Item2)) SendPair("OnTriggerExit", p.Item1, p.Item2);
        }

        private static void SendPair(string message, Collider a, Collider b)
        {
            SendTo(message, a, b);
            SendTo(message, b, a);
        }

        /// <summary>To every behaviour on the collider's object, enabled or not.</summary>
        private static void SendTo(string message, Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            var targets = new List<GameObject> { self.go };
            foreach (var g in targets)
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour beh && !beh.destroyed && beh.awoken) Engine.Send(beh, message, other);
        }

        internal static void Reset() => overlapping.Clear();
    }

    /// <summary>A layer bit mask; layer names come from ProjectSettings/Layers.txt beside the program.</summary>
    public struct LayerMask
    {
        private int m_Mask;
        private static string[] names;

        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int value) => new LayerMask { m_Mask = value };

        private static string[] Names
        {
            get
            {
                if (names != null) return names;
                var n = new string[32];
                n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
                var file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var parts = line.Trim().Split(new[] { ' ', '\t' }, 2);
                        if (parts.Length == 2 && int.TryParse(parts[0], out int i) && i >= 0 && i < 32) n[i] = parts[1].Trim();
                    }
                return names = n;
            }
        }

        /// <summary>-1 for an unknown name.</summary>
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? Names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
