namespace GameFramework
{
    /// <summary>
    /// Base of every config row. UniqueID is the row key in its table dictionary.
    /// </summary>
    public abstract class BaseConfig
    {
        public abstract object UniqueID { get; }
    }
}
