// Stand-in for UnityEngine.Playables and UnityEngine.Timeline (types the Cinemachine track needs; no graph is evaluated).
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Playables
{
    /// <summary>What a playable points at (a class here, so copies of a playable share it).</summary>
    public class PlayableHandle
    {
        internal object behaviour;
        public int inputCount;
    }

    public interface IPlayable { PlayableHandle GetHandle(); }
    public interface IPlayableBehaviour { }

    public class PlayableBehaviour : IPlayableBehaviour { }

    public struct PlayableGraph
    {
        private IExposedPropertyTable resolver;
        public static PlayableGraph Create() => new PlayableGraph();
        public IExposedPropertyTable GetResolver() => resolver;
        public void SetResolver(IExposedPropertyTable value) { resolver = value; }
    }

    public struct Playable : IPlayable
    {
        private PlayableHandle handle;
        internal Playable(PlayableHandle h) { handle = h; }
        public static Playable Null => new Playable();
        public PlayableHandle GetHandle() => handle;
    }

    public struct ScriptPlayable<T> : IPlayable where T : class, IPlayableBehaviour, new()
    {
        private PlayableHandle handle;

        /// <summary>
        /// The graph argument is ignored and nothing is added to any graph, whereas Unity creates
        /// the playable inside the given graph; here a fresh handle only stores a new T behaviour
        /// and the input count.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) =>
            new ScriptPlayable<T> { handle = new PlayableHandle { behaviour = new T(), inputCount = inputCount } };
        public PlayableHandle GetHandle() => handle;
        public T GetBehaviour() => handle?.behaviour as T;
        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable(p.handle);
    }

    public static class PlayableExtensions
    {
        public static void SetInputCount<U>(this U playable, int value) where U : struct, IPlayable
        {
            var h = playable.GetHandle();
            if (h != null) h.inputCount = value;
        }

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable =>
            playable.GetHandle()?.inputCount ?? 0;
    }
}

namespace UnityEngine.Timeline
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { color = new Color(r, g, b); }
        public Color color { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { inspectedType = clipClass; }
        public Type inspectedType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) { this.type = type; }
        public Type type { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackMediaType : Attribute
    {
        public TrackMediaType(TimelineAsset.MediaType mt) { m_MediaType = mt; }
        public readonly TimelineAsset.MediaType m_MediaType;
    }

    public class TimelineAsset : ScriptableObject
    {
        public enum MediaType { Animation, Audio, Texture, Video, Script, Hybrid, Group }
    }

    public class TimelineClip
    {
        public Object asset { get; set; }
        public string displayName { get; set; }
    }

    public abstract class TrackAsset : ScriptableObject
    {
        [SerializeField] private List<TimelineClip> m_Clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => m_Clips;

        /// <summary>Adds a clip whose asset is a new T.</summary>
        public TimelineClip CreateClip<T>() where T : ScriptableObject
        {
            // Unity's CreateClip also gives the clip a start time and a duration on the track; in
            // this stub the clip records only the new asset and the type name.
            var asset = ScriptableObject.CreateInstance<T>();
            var clip = new TimelineClip { asset = asset, displayName = typeof(T).Name };
            m_Clips.Add(clip);
            return clip;
        }

        /// <summary>
        /// Returns Playable.Null and ignores graph, go and inputCount, whereas Unity's default
        /// track mixer is a new playable in that graph with inputCount inputs.
        /// </summary>
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) =>
            Playable.Null;
    }
}
