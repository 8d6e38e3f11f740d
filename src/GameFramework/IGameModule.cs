using System.Threading.Tasks;

namespace GameFramework
{
    /// <summary>
    /// Optional module lifecycle: GameFrameEntry calls these in module registration order.
    /// </summary>
    public interface IGameModule
    {
        Task Initialize();

        void Start();

        void Update(float elapseSeconds, float realElapseSeconds);
    }

    /// <summary>
    /// Convenience base for modules; override only what is needed.
    /// </summary>
    public abstract class GameModuleBase : IGameModule
    {
        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        public virtual void Start()
        {
        }

        public virtual void Update(float elapseSeconds, float realElapseSeconds)
        {
        }
    }
}
