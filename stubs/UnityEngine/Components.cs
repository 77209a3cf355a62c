// Plain stand-in for Unity's audio, rigid bodies, character controllers and renderers: they keep what they are told, nothing is heard, simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, isPlaying;
        /// <summary>Every clip played, with its volume, in order.</summary>
        public List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => played.Add((clip, volumeScale));
        public void Play() { isPlaying = true; played.Add((clip, volume)); }
        public void Stop() => isPlaying = false;

        internal override Component Copy()
        {
            var a = (AudioSource)base.Copy();
            a.played = new List<(AudioClip, float)>();
            return a;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public float mass = 1f;
        public Vector3 velocity, angularVelocity;
        public void AddForce(Vector3 force) => velocity += force / mass;
        public void AddTorque(Vector3 torque) => angularVelocity += torque / mass;
    }

    public class CharacterController : Collider
    {
        public Vector3 velocity;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
}
