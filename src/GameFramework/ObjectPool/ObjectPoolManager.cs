namespace GameFramework.ObjectPool
{
    /// <summary>
    /// Object pool module. Pools are made by their users (new NormalPool()), so it has no state.
    /// </summary>
    public class ObjectPoolManager : GameModuleBase
    {
    }
}
