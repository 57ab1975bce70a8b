// Stand-in for Unity 4's UnityEngine.AnimationCurve and Keyframe: keys evaluated linearly, clamped at both ends.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; }
        public float value { get; }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] sorted = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])sorted.Clone(); }
            set
            {
                sorted = (Keyframe[])value.Clone();
                Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
            }
        }

        /// <summary>
        /// Values between keys follow a straight line between the two neighbouring keys, whereas
        /// Unity's curve follows each key's tangents, so results differ unless those tangents are
        /// linear.
        /// </summary>
        public float Evaluate(float time)
        {
            if (sorted.Length == 0)
                return 0f;
            if (time <= sorted[0].time)
                return sorted[0].value;
            for (int i = 1; i < sorted.Length; i++)
            {
                Keyframe a = sorted[i - 1];
                Keyframe b = sorted[i];
                if (time <= b.time)
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return sorted[sorted.Length - 1].value;
        }
    }
}
