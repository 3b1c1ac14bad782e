// Stand-in for Unity's AnimationCurve (UnityEngine): keys (time, value), evaluated by straight
// lines between them and held flat before the first and after the last.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private List<Vector2> mKeys = new List<Vector2>();

        /// <summary>Adds a key in time order and returns its index.</summary>
        public int AddKey(float time, float value)
        {
            int index = 0;
            while (index < mKeys.Count && mKeys[index].x < time)
            {
                index++;
            }
            if (index < mKeys.Count && mKeys[index].x == time)
            {
                return -1;
            }
            mKeys.Insert(index, new Vector2(time, value));
            return index;
        }

        public float Evaluate(float time)
        {
            if (mKeys.Count == 0)
            {
                return 0f;
            }
            if (time <= mKeys[0].x)
            {
                return mKeys[0].y;
            }
            for (int i = 1; i < mKeys.Count; i++)
            {
                if (time <= mKeys[i].x)
                {
                    var a = mKeys[i - 1];
                    var b = mKeys[i];
                    return a.y + (b.y - a.y) * (time - a.x) / (b.x - a.x);
                }
            }
            return mKeys[mKeys.Count - 1].y;
        }
    }
}
