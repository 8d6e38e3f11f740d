namespace GameFramework
{
    /// <summary>
    /// Asset module. Assets come from Resources through LoadHelper, so it has no state.
    /// </summary>
    public class AssetbundleModule : GameModuleBase
    {
    }
}
