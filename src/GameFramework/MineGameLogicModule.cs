/*
 * Passes init and per-frame updates to the registered controllers in registration order; a
 * controller registered twice is called twice.
 */
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// Keeps the controllers in registration order, initializes them and updates them each frame.
    /// </summary>
    public class MineGameLogicModule : GameModuleBase
    {
        private readonly List<IControl> m_Controls = new List<IControl>();

        public void RegisterLogicCtr(IControl ctrl)
        {
            m_Controls.Add(ctrl);
        }

        public void InitCtrl()
        {
            // Only controllers registered before this call receive OnInit.
            foreach (IControl ctrl in m_Controls)
            {
                ctrl.OnInit();
            }
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            // The list is enumerated directly, so controllers must not be registered from inside
            // Updata.
            foreach (IControl ctrl in m_Controls)
            {
                ctrl.Updata(elapseSeconds, realElapseSeconds);
            }
        }
    }
}
