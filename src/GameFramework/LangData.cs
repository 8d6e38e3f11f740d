namespace GameFramework
{
    /// <summary>
    /// One language row: the text of id in each language.
    /// </summary>
    public class LangData
    {
        public string id;
        public string zh_cn;
        public string zh_tw;
        public string en;
        public string ja;
        public string ko;
    }
}
