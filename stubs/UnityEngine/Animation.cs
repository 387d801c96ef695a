// Stand-in for the Unity engine (UnityEngine): animation types; they hold their state and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Clamp = 1 }

    public sealed class AnimationState
    {
        public string name;
        public bool enabled;
        public float weight, normalizedTime, speed = 1, length;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        // The scene's clips are not loaded: a state is made the first time its clip is named.
        public AnimationState this[string name]
        {
            get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name }; return s; }
        }
        // No clip data is loaded, so every clip is of length 0 and ends as soon as it starts.
        public bool isPlaying => false;
        public bool IsPlaying(string name) => false;
        public bool Play() => true;
        public bool Play(string name) => true;
        // Stop rewinds every state.
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.normalizedTime = 0; } }
        public void Sample() { }
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public void StopPlayback() { }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
