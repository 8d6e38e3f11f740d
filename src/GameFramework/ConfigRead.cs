using System.Collections.Generic;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Loads config tables from the TextAsset "data/config/{class name}" (a JSON array of rows).
    /// </summary>
    public static class ConfigRead
    {
        private const string ConfigPath = "data/config/";
        private static readonly List<Task> s_Loading = new List<Task>();

        static ConfigRead()
        {
            JsonMapper.RegisterImporter<string, Lang>(s => new Lang { key = s });
        }

        /// <summary>
        /// Starts filling dic, keyed by UniqueID; waitLoadComplate ends when it is done.
        /// </summary>
        public static void readConfig<T>(Dictionary<object, T> dic) where T : BaseConfig, new()
        {
            s_Loading.Add(Fill(dic));
        }

        /// <summary>
        /// Returns the first (only) row of a single-row table.
        /// </summary>
        public static async Task<T> readConfigV<T>() where T : BaseConfig, new()
        {
            return (await ReadRows<T>())[0];
        }

        public static async Task waitLoadComplate()
        {
            Task[] tasks = s_Loading.ToArray();
            s_Loading.Clear();
            await Task.WhenAll(tasks);
        }

        private static async Task Fill<T>(Dictionary<object, T> dic) where T : BaseConfig, new()
        {
            foreach (T row in await ReadRows<T>())
            {
                dic.Add(row.UniqueID, row);
            }
        }

        private static async Task<List<T>> ReadRows<T>()
        {
            TextAsset text = await LoadHelper.LoadAsset<TextAsset>(ConfigPath + typeof(T).Name);
            return JsonMapper.ToObject<List<T>>(text.text);
        }
    }
}
