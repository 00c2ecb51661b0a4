// Stand-in for Unity's legacy Animation (no skinning here): named clips play for their length;
// isPlaying, Play, CrossFade, Stop; events the scene builder adds to a clip are sent by name when reached.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public AnimationEvent[] events { get { return eventList.ToArray(); } }
        public void AddEvent(AnimationEvent e) { eventList.Add(e); }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time, speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public void AddClip(AnimationClip c, string name)
        {
            c.name = name;
            states[name] = new AnimationState { clip = c, name = name, wrapMode = c.wrapMode };
            if (clip == null) clip = c;
        }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name gets a new, empty one-second state here; Unity's indexer returns
                // null instead.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { clip = new AnimationClip { name = name }, name = name };
                return s;
            }
        }

        public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            // The mode is ignored and every state stops; in Unity, StopSameLayer stops only the
            // states on the clip's layer.
            foreach (var other in states.Values) other.enabled = false;
            var s = this[name];
            s.enabled = true;
            s.time = 0;
            return true;
        }
        public bool Play(PlayMode mode) { return Play(); }
        /// <summary>
        /// In all three the fade length is ignored: the clip starts at once with no blend, where
        /// Unity fades it in over that time.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
        public void Stop() { foreach (var s in states.Values) s.enabled = false; }
        public void Stop(string name) { AnimationState s; if (states.TryGetValue(name, out s)) s.enabled = false; }

        void Start() { if (playAutomatically && clip != null && !isPlaying) Play(clip.name); }

        void Update()
        {
            foreach (var s in states.Values.Where(s => s.enabled).ToList())
            {
                float before = s.time;
                s.time += Time.deltaTime * s.speed;
                foreach (var e in s.clip.eventList.Where(e => e.time > before && e.time <= s.time || before == 0 && e.time == 0))
                    gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
                if (s.time >= s.clip.length)
                {
                    if (mode == WrapMode.Loop || mode == WrapMode.PingPong) s.time -= s.clip.length;
                    else if (mode != WrapMode.ClampForever) { s.time = s.clip.length; s.enabled = false; }
                }
            }
        }
    }
}
