using System.Collections.Generic;
using GameFramework;

namespace Proj_CarFactory.Travel
{
    /// <summary>
    /// Answers "Travel_Click"(cost): spends the energy, draws a reward from the travel pool by
    /// weight and sends "Travel_ClickResult"(RewardConfig). Checks the refill once a second.
    /// </summary>
    public class TravelControl : ControlBase<TravelControl>, IControl
    {
        private TravelManager travelManager;
        private float timer;
        private int lastPower = -1;

        /// <summary>
        /// The ×2 choice of the travel screen, kept while it is closed.
        /// </summary>
        public bool isDouble;

        public int power => travelManager.GetTravelData().Power;

        public void OnInit()
        {
            travelManager = DataManagerPool.Instance.GetModel<TravelManager>();
            MsgDispatcher.AddEventListener("Travel_Click", Travel_Click);
        }

        private void Travel_Click(params object[] arg)
        {
            if (!travelManager.UsePower((int)arg[0]))
            {
                return;
            }
            var list = new List<Plane.Item>();
            foreach (var config in PlayFuncControl.I.GetRewardPool(PlayFunc.Travel).Values)
            {
                list.Add(new Plane.Item(config));
            }
            RewardConfig reward = RandomHelper.GetRandomWeight(list, 1)[0].config;
            MsgDispatcher.SendMessageGetKey("Travel_ChangeEnergyUI");
            MsgDispatcher.SendMessage("Travel_ClickResult", reward);
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
            timer += realElapseSeconds;
            if (timer < 1)
            {
                return;
            }
            timer = 0;
            // Reading power applies the hourly refill; a change is shown.
            if (power != lastPower)
            {
                lastPower = power;
                MsgDispatcher.SendMessageGetKey("Travel_ChangeEnergyUI");
            }
        }

        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("Travel_Click", Travel_Click);
        }
    }
}
