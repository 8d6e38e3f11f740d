namespace GameFramework
{
    /// <summary>
    /// Base of modules; GameFrameEntry updates them every frame in registration order.
    /// </summary>
    public abstract class GameModuleBase
    {
        public virtual void Update(float elapseSeconds, float realElapseSeconds)
        {
        }
    }
}
