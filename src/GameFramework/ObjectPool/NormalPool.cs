using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace GameFramework.ObjectPool
{
    /// <summary>
    /// Pool of prefab instances: Spawn reuses an instance released by UnSpawn before making a new one.
    /// </summary>
    public class NormalPool
    {
        private readonly Dictionary<string, Stack<GameObject>> m_Free = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> m_Paths = new Dictionary<GameObject, string>();

        /// <summary>
        /// Accepted and ignored: the pool has no name, capacity or expiry.
        /// </summary>
        public void CreateObjectPool(string name, int capacity, int expire, object arg)
        {
        }

        public async Task<object> Spawn(string assetPath)
        {
            if (m_Free.TryGetValue(assetPath, out Stack<GameObject> free) && free.Count > 0)
            {
                GameObject go = free.Pop();
                go.SetActive(true);
                return go;
            }
            GameObject obj = await LoadHelper.LoadPrefab(assetPath);
            m_Paths[obj] = assetPath;
            return obj;
        }

        public void UnSpawn(GameObject obj)
        {
            string path = m_Paths[obj];
            obj.SetActive(false);
            if (!m_Free.TryGetValue(path, out Stack<GameObject> free))
            {
                m_Free[path] = free = new Stack<GameObject>();
            }
            free.Push(obj);
        }
    }
}
