// Stand-in for UnityEngine's Animation, Animator, ParticleSystem, AudioSource and asset types (they only hold values and time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        /// <summary>Seconds; settable here because no curves exist to derive it from.</summary>
        [SerializeField] public float length = 1f;
        [SerializeField] public WrapMode wrapMode = WrapMode.Default;
    }

    public class AnimationState
    {
        internal AnimationState(AnimationClip clip, WrapMode wrap) { this.clip = clip; wrapMode = wrap; }
        public AnimationClip clip { get; }
        public string name => clip.name;
        public float length => clip.length;
        public float time { get; set; }
        public float normalizedTime { get => clip.length > 0 ? time / clip.length : 0; set => time = value * clip.length; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
    }

    /// <summary>Plays a clip for its length of game time (forever when it loops); nothing is animated.</summary>
    public class Animation : Behaviour
    {
        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private List<AnimationClip> m_Animations = new List<AnimationClip>();
        [SerializeField] private bool m_PlayAutomatically = true;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationState current;

        public AnimationClip clip { get => m_Animation; set => m_Animation = value; }
        public bool playAutomatically { get => m_PlayAutomatically; set => m_PlayAutomatically = value; }
        public WrapMode wrapMode { get => m_WrapMode; set => m_WrapMode = value; }
        public bool isPlaying => current != null;

        public void AddClip(AnimationClip c, string newName)
        {
            c.name = newName;
            m_Animations.Add(c);
            states.Remove(newName);
        }

        /// <summary>The state of the named clip (the default clip counts too); null when unknown.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (states.TryGetValue(name, out var s)) return s;
                AnimationClip found = m_Animation != null && m_Animation.name == name ? m_Animation : null;
                foreach (var c in m_Animations)
                    if (found == null && c != null && c.name == name) found = c;
                if (found == null) return null;
                var wrap = found.wrapMode != WrapMode.Default ? found.wrapMode : m_WrapMode;
                return states[name] = new AnimationState(found, wrap);
            }
        }

        public bool Play() => m_Animation != null && Play(m_Animation.name);

        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            s.time = 0;
            current = s;
            return true;
        }

        public void Stop() { current = null; }

        private void OnEnable()
        {
            if (m_PlayAutomatically && current == null) Play();
        }

        private void OnDisable() { Stop(); }

        private void Update()
        {
            if (current == null) return;
            current.time += Time.deltaTime * current.speed;
            if (current.time < current.length) return;
            // PingPong is treated here like Loop, with the time wrapping back to zero. In Unity a
            // PingPong clip plays backwards after reaching its end instead.
            if (current.wrapMode == WrapMode.Loop || current.wrapMode == WrapMode.PingPong) current.time %= Math.Max(current.length, 1e-6f);
            else if (current.wrapMode != WrapMode.ClampForever) current = null;
        }
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>
        /// A trigger only sets a flag that stays until ResetTrigger. Unity's Animator clears a
        /// trigger by itself once a transition consumes it, but there is no state machine here to
        /// do so.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        /// <summary>Whether the trigger is set (not Unity API; for hosts and logs).</summary>
        public bool IsTriggerSet(string name) => triggers.Contains(name);
    }

    /// <summary>
    /// Alive from Play until its duration of game time has passed (forever when looping). A Behaviour
    /// here (a Component in Unity) so that it gets the frame messages that age it.
    /// </summary>
    public class ParticleSystem : Behaviour
    {
        [SerializeField] public float duration = 1f;
        [SerializeField] public bool loop;
        [SerializeField] public bool playOnAwake = true;
        private float age = -1f;

        public bool isPlaying => age >= 0 && (loop || age < duration);
        public void Play(bool withChildren = true)
        {
            age = 0;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
        }
        public void Stop(bool withChildren = true)
        {
            // Stopping ends isPlaying and IsAlive at once here. In Unity, Stop by default only
            // stops emitting, and the system stays alive until its existing particles die.
            age = -1f;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
        }

        public bool IsAlive(bool withChildren = true)
        {
            if (isPlaying) return true;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this && p.isPlaying) return true;
            return false;
        }

        private void OnEnable()
        {
            if (playOnAwake) age = 0;
        }

        private void Update()
        {
            if (age >= 0) age += Time.deltaTime;
        }
    }

    public class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Frequency = 44100;
        [SerializeField] private int m_Channels = 1;

        public float length => m_Frequency > 0 ? m_Samples / (float)m_Frequency : 0f;
        public int samples => m_Samples;
        public int frequency => m_Frequency;
        public int channels => m_Channels;

        /// <summary>
        /// The stream flag is ignored here. In Unity it decides whether the clip's data is streamed
        /// through a read callback.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
    }

    /// <summary>Plays silently: isPlaying lasts the clip's length of game time unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        private bool playing;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float time { get; set; }
        public bool isPlaying => playing;

        public void Play() { time = 0; playing = m_Clip != null; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; time = 0; }

        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        private void OnDisable() { playing = false; }

        private void Update()
        {
            if (!playing || m_Clip == null) return;
            time += Time.deltaTime * Math.Abs(m_Pitch);
            if (time < m_Clip.length) return;
            if (m_Loop && m_Clip.length > 0) time %= m_Clip.length;
            else Stop();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot argument is dropped here, unlike Unity, where the Sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(string id, out bool idValid);
        void SetReferenceValue(string id, Object value);
        void ClearReferenceValue(string id);
    }

    /// <summary>A reference that a table resolves by name, else its default value.</summary>
    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        [SerializeField] public string exposedName;
        [SerializeField] public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null && !string.IsNullOrEmpty(exposedName))
            {
                var v = resolver.GetReferenceValue(exposedName, out bool valid);
                if (valid) return v as T;
            }
            return defaultValue as T;
        }
    }
}
