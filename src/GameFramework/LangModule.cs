using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// Language texts by id. The game starts in English.
    /// </summary>
    public class LangModule : GameModuleBase
    {
        private Dictionary<string, LangData> m_Data = new Dictionary<string, LangData>();

        public ELangType LangType { get; private set; } = ELangType.EN;

        public void SetLangData(Dictionary<string, LangData> data)
        {
            m_Data = data;
        }

        /// <summary>
        /// The text of key in the current language; an unknown key comes back unchanged.
        /// </summary>
        public string Get(string key)
        {
            if (key == null || !m_Data.TryGetValue(key, out LangData data))
            {
                return key;
            }
            switch (LangType)
            {
                case ELangType.ZH_CN: return data.zh_cn;
                case ELangType.ZH_TW: return data.zh_tw;
                case ELangType.JA: return data.ja;
                case ELangType.KO: return data.ko;
                default: return data.en;
            }
        }

        public string GetFormat(string key, params object[] args)
        {
            return string.Format(Get(key), args);
        }
    }
}
