using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
    public static class TimeHelper
    {
        /// <summary>
        /// Seconds as "HH:MM:SS" (hours not capped, e.g. "72:00:00"); negative counts as 0.
        /// </summary>
        public static string ToHHMMSS(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }

    /// <summary>
    /// An element of a weighted draw.
    /// </summary>
    public class RandomObject
    {
        public int Weight { get; set; }
    }

    public static class RandomHelper
    {
        private static readonly System.Random s_Random = new System.Random();

        /// <summary>
        /// A whole number in [min, max], both included.
        /// </summary>
        public static int Random(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return s_Random.Next(min, max + 1);
        }

        /// <summary>
        /// One element of the list, each equally likely.
        /// </summary>
        public static int Randm(List<int> list)
        {
            return list[s_Random.Next(list.Count)];
        }

        /// <summary>
        /// Draws count elements by weight without drawing one twice; fewer if the list is shorter.
        /// When the remaining weights are all 0 the draw is uniform.
        /// </summary>
        public static List<T> GetRandomWeight<T>(List<T> list, int count = 1) where T : RandomObject
        {
            List<T> pool = new List<T>(list);
            List<T> result = new List<T>();
            while (result.Count < count && pool.Count > 0)
            {
                int total = 0;
                foreach (T item in pool)
                {
                    total += item.Weight;
                }
                int index = 0;
                if (total <= 0)
                {
                    index = s_Random.Next(pool.Count);
                }
                else
                {
                    int roll = s_Random.Next(total);
                    while (roll >= pool[index].Weight)
                    {
                        roll -= pool[index].Weight;
                        index++;
                    }
                }
                result.Add(pool[index]);
                pool.RemoveAt(index);
            }
            return result;
        }
    }

    public static class CLog
    {
        public static void Log(params object[] args)
        {
            Debug.Log(string.Concat(args));
        }

        public static void Warning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void Error(string message)
        {
            Debug.LogError(message);
        }
    }

    public static class Utils
    {
        /// <summary>
        /// A new empty object under parent.
        /// </summary>
        public static GameObject NewGameObject(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// A random id in [min, max) that is not in ariseList (the next free one after a taken
        /// pick); min when all are taken.
        /// </summary>
        public static int RandomId(int min, int max, List<int> ariseList)
        {
            int start = RandomHelper.Random(min, max - 1);
            for (int i = 0; i < max - min; i++)
            {
                int id = min + (start - min + i) % (max - min);
                if (!ariseList.Contains(id))
                {
                    return id;
                }
            }
            return min;
        }
    }

    public static class GlobalUnityEngineAPI
    {
        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Asset paths of the mini-game; nothing reads them here.
    /// </summary>
    public class GamePath
    {
        public static GamePath Instance { get; } = new GamePath();

        public void FindMineGamePath()
        {
        }
    }

    /// <summary>
    /// Version module: no behaviour in this build.
    /// </summary>
    public class VersionMondule
    {
    }
}
