// Plain stand-in for Unity's legacy Animation and the Animator: named states that advance with time.
// Nothing is posed; an Animator's state moves only where the host plays it, as the game's animator controller would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>
        /// Clips last one second unless set; in Unity length is read-only and comes from the clip's
        /// data.
        /// </summary>
        public float length = 1f;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1f, weight;
        public bool enabled;
        internal float fadeTarget = 1f, fadeRate;
        public float length => clip.length;
        public float normalizedTime { get => time / length; set => time = value * length; }

        internal void Start() { if (!enabled) time = 0f; enabled = true; }
        internal void Stop() { enabled = false; time = 0f; weight = 0f; }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public AnimationCullingType cullingType;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, clip = clip });
            if (this.clip == null) this.clip = clip;
        }

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play() => Play(states.FirstOrDefault(s => s.clip == clip)?.name);

        /// <summary>Plays at once and stops the other states; a state already playing goes on from where it is.</summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            // The mode argument is ignored and every other state stops; Unity with
            // PlayMode.StopSameLayer stops only states on the same layer.
            foreach (AnimationState s in states) if (s != state) s.Stop();
            state.Start();
            state.weight = state.fadeTarget = 1f;
            state.fadeRate = 0f;
            return true;
        }

        /// <summary>Fades the state in and the others out over fadeLength seconds; the others go on playing until faded.</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this[animation];
            if (state == null) return;
            float rate = fadeLength > 0f ? 1f / fadeLength : float.MaxValue;
            foreach (AnimationState s in states.Where(s => s.enabled && s != state)) { s.fadeTarget = 0f; s.fadeRate = rate; }
            state.Start();
            state.fadeTarget = 1f;
            state.fadeRate = rate;
        }

        public void Stop() { foreach (AnimationState s in states) s.Stop(); }

        internal override Component Copy()
        {
            var a = (Animation)base.Copy();
            a.states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed }).ToList();
            return a;
        }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeRate * dt);
                // A state always stops at its clip's end; there is no wrap mode, so a clip Unity
                // would loop stops here.
                if (s.time >= s.length || s.fadeTarget == 0f && s.weight <= 0f) s.Stop();
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        AnimatorStateInfo current;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// A trigger becomes a true bool that nothing resets; in Unity a transition that uses a
        /// trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;

        /// <summary>Moves to the state from its start; each state lasts one second of game time.</summary>
        public void Play(string stateName) => current = new AnimatorStateInfo { name = stateName };
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;

        internal override Component Copy()
        {
            var a = (Animator)base.Copy();
            a.bools = new Dictionary<string, bool>(bools);
            a.floats = new Dictionary<string, float>(floats);
            return a;
        }

        internal void Advance(float dt) => current.normalizedTime += dt;
    }
}
