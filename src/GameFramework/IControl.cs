namespace GameFramework
{
    /// <summary>
    /// A logic controller driven by MineGameLogicModule.
    /// </summary>
    public interface IControl
    {
        void OnInit();

        void Updata(float elapseSeconds, float realElapseSeconds);

        void OnDispose();
    }

    /// <summary>
    /// Gives each controller type one shared instance, created on first access.
    /// </summary>
    public class ControlBase<T> where T : class, new()
    {
        private static T s_Instance;

        public static T I
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                }
                return s_Instance;
            }
        }
    }
}
