using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// Language texts by id, in English (the language never changes).
    /// </summary>
    public class LangModule : GameModuleBase
    {
        private Dictionary<string, LangData> m_Data = new Dictionary<string, LangData>();

        public ELangType LangType { get; } = ELangType.EN;

        public void SetLangData(Dictionary<string, LangData> data)
        {
            m_Data = data;
        }

        /// <summary>
        /// The text of key in the current language; an unknown key comes back unchanged.
        /// </summary>
        public string Get(string key)
        {
            return key != null && m_Data.TryGetValue(key, out LangData data) ? data.en : key;
        }

        public string GetFormat(string key, params object[] args)
        {
            return string.Format(Get(key), args);
        }
    }
}
