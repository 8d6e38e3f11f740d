/*
 * Instantiates effect prefabs from Resources under a given parent and tracks them by handle.
 * SetEffectData supplies the table that Show reads. Effects whose row has a positive duration also
 * get a countdown, which Update lowers by game time each frame until Close removes them; the
 * others stay until Close is called with their handle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// One effect row: the prefab path res and the seconds until it closes itself (0 = never).
    /// </summary>
    public class EffectData
    {
        public int id;
        public int type;
        public string res;
        /// <summary>
        /// Seconds; zero or less means the effect is never timed out.
        /// </summary>
        public double duration;
    }

    /// <summary>
    /// A shown effect.
    /// </summary>
    public class BaseEffect
    {
        public GameObject gameObject { get; private set; }

        public BaseEffect(GameObject go)
        {
            gameObject = go;
        }
    }

    /// <summary>
    /// Shows effect prefabs by effect id and hands out int handles (from 1, so 0 is none).
    /// Sorting arguments are accepted and not applied.
    /// </summary>
    public class EffectModule : GameModuleBase
    {
        private Dictionary<int, EffectData> m_Data = new Dictionary<int, EffectData>();
        private readonly Dictionary<int, BaseEffect> m_Effects = new Dictionary<int, BaseEffect>();
        private readonly Dictionary<int, float> m_TimeLeft = new Dictionary<int, float>();
        /// <summary>
        /// Pre-incremented in Show, so the first handle is 1 and 0 never names an effect.
        /// </summary>
        private int m_LastHandle;

        public void SetEffectData(Dictionary<int, EffectData> data)
        {
            m_Data = data;
        }

        public int Show(int effectId, Transform parent)
        {
            // Placed at the parent's origin with no local rotation.
            return Show(effectId, Vector3.zero, Vector3.zero, parent);
        }

        public int Show(int effectId, Vector3 pos, Transform parent, int sortingLayerId = -1, int sortingOrder = -1)
        {
            return Show(effectId, pos, Vector3.zero, parent, sortingLayerId, sortingOrder);
        }

        public int Show(int effectId, Vector3 pos, Vector3 rot, Transform parent, int sortingLayerId = -1, int sortingOrder = -1)
        {
            // An unknown effect id throws before anything is instantiated.
            EffectData data = m_Data[effectId];
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(data.res), parent);
            go.transform.localPosition = pos;
            go.transform.localEulerAngles = rot;
            m_Effects.Add(++m_LastHandle, new BaseEffect(go));
            if (data.duration > 0)
            {
                // Example: a duration of 1.5 with 0.5-second updates closes the effect on the
                // third Update, when the time left reaches 0.
                m_TimeLeft.Add(m_LastHandle, (float)data.duration);
            }
            return m_LastHandle;
        }

        public BaseEffect Get(int effectNum)
        {
            return m_Effects[effectNum];
        }

        public void Close(int effectNum)
        {
            // Dropping the countdown first means an effect closed by hand is not closed again by
            // Update; an unknown or already closed handle changes nothing.
            m_TimeLeft.Remove(effectNum);
            if (m_Effects.Remove(effectNum, out BaseEffect effect))
            {
                Object.Destroy(effect.gameObject);
            }
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            // Keys are copied because Close removes entries while the loop runs.
            foreach (int handle in m_TimeLeft.Keys.ToList())
            {
                m_TimeLeft[handle] -= elapseSeconds;
                if (m_TimeLeft[handle] <= 0)
                {
                    Close(handle);
                }
            }
        }
    }
}
