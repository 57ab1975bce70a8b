// Stand-in for Unity 4's legacy UnityEngine.Animation and AnimationState: named clips that play once (or loop, as their asset
// sets), one at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public class AnimationState
    {
        public AnimationState()
        {
            length = 1f;
            speed = 1f;
        }

        public float time { get; set; }
        public float length { get; internal set; }
        public float speed { get; set; }
        // Set by the clip's asset: a looping clip (an idle) plays on until another is played.
        public WrapMode wrapMode { get; set; }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationState playing;

        // The clip's state, made the first time it is asked for.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        public bool Play(string animation)
        {
            playing = this[animation];
            playing.time = 0f;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return states.TryGetValue(name, out state) && state == playing && state.time < state.length;
        }

        // Advances the playing clip; a clip run past its end (either end, when played backwards) stops there.
        internal override void EngineUpdate()
        {
            if (playing == null)
                return;
            playing.time += Time.deltaTime * playing.speed;
            if (playing.wrapMode == WrapMode.Loop)
                playing.time -= Mathf.Floor(playing.time / playing.length) * playing.length;
            else if (playing.time >= playing.length || playing.time < 0f)
            {
                playing.time = playing.time < 0f ? 0f : playing.length;
                playing = null;
            }
        }
    }
}
