namespace GameFramework.ObjectPool
{
    /// <summary>
    /// Base of pooled objects (the constraint of ReleaseObjectFilterCallback).
    /// </summary>
    public class ObjectBase
    {
    }
}
