// Stand-in for Unity's UnityEngine.AnimationCurve (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;
        [SerializeField] private WrapMode m_PreWrapMode = WrapMode.ClampForever;
        [SerializeField] private WrapMode m_PostWrapMode = WrapMode.ClampForever;

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set
            {
                var sorted = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Keys = StableSortByTime(sorted);
            }
        }

        public int length => m_Keys.Length;

        public Keyframe this[int index] => m_Keys[index];

        public WrapMode preWrapMode { get => m_PreWrapMode; set => m_PreWrapMode = value; }
        public WrapMode postWrapMode { get => m_PostWrapMode; set => m_PostWrapMode = value; }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Keys.Length; i++)
            {
                if (m_Keys[i].time == key.time)
                    return -1;
            }
            var list = new List<Keyframe>(m_Keys) { key };
            m_Keys = StableSortByTime(list);
            return Array.IndexOf(m_Keys, key);
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
                return 0f;
            if (m_Keys.Length == 1)
                return m_Keys[0].value;

            Keyframe first = m_Keys[0];
            Keyframe last = m_Keys[m_Keys.Length - 1];
            float span = last.time - first.time;

            if (time < first.time)
                time = Wrap(time, first.time, span, m_PreWrapMode);
            else if (time > last.time)
                time = Wrap(time, first.time, span, m_PostWrapMode);

            if (time <= first.time)
                return first.value;
            if (time >= last.time)
                return last.value;

            int i = 0;
            while (i < m_Keys.Length - 2 && time >= m_Keys[i + 1].time)
                i++;
            return Hermite(m_Keys[i], m_Keys[i + 1], time);
        }

        private static float Wrap(float time, float start, float span, WrapMode mode)
        {
            if (span <= 0f)
                return start;
            if (mode == WrapMode.Loop)
                return start + Mathf.Repeat(time - start, span);
            if (mode == WrapMode.PingPong)
                return start + Mathf.PingPong(time - start, span);
            return time;
        }

        private static float Hermite(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f)
                return k0.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;

            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;

            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
        }

        private static Keyframe[] StableSortByTime(List<Keyframe> keys)
        {
            var indexed = new List<KeyValuePair<int, Keyframe>>();
            for (int i = 0; i < keys.Count; i++)
                indexed.Add(new KeyValuePair<int, Keyframe>(i, keys[i]));
            indexed.Sort((a, b) =>
            {
                int byTime = a.Value.time.CompareTo(b.Value.time);
                return byTime != 0 ? byTime : a.Key.CompareTo(b.Key);
            });
            var result = new Keyframe[indexed.Count];
            for (int i = 0; i < indexed.Count; i++)
                result[i] = indexed[i].Value;
            return result;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return Linear(timeStart, value, timeEnd, value);
        }
    }
}
