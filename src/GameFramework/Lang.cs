namespace GameFramework
{
    /// <summary>
    /// Config column holding a language id; Value is its text in the current language.
    /// </summary>
    public class Lang
    {
        public string key;

        public string Value => GameFrameEntry.GetModule<LangModule>().Get(key);
    }
}
