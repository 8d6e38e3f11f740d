namespace Proj_CarFactory
{
    /// <summary>
    /// Save data of GlobaManager.
    /// </summary>
    public class GlobaData
    {
        public string money;
        public string markeyValue;
        public int stone;
    }
}
