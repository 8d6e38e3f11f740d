/*
 * Runs the silver and gold box countdowns. On init it takes the BoxManager model, starts a ticking
 * timer for each of silver and gold whose box count is zero or less, and subscribes to the box
 * messages. Each tick lowers the stored CD by one and broadcasts a CD message. Completion sets the
 * CD to zero, grants one box and broadcasts a refresh. A SilverOpen or GoldOpen message that finds
 * no boxes of that kind starts a new timer, and buying that box cancels it. OnInit must run before
 * any of these messages arrive, because the handlers use boxMgr and the stored timer ids.
 */
using GameFramework;
using System.Runtime;

namespace Proj_CarFactory.Box
{
    public class BoxControl : ControlBase<BoxControl>, IControl
    {
        private BoxManager boxMgr;
        /// <summary>
        /// Handle returned by AddUnityTimer for the silver countdown, kept so OnDispose and
        /// BuySilverBox can remove that timer. It stays 0 if no silver timer has been added.
        /// </summary>
        private int silverId;
        private int goldId;
        public bool ActiveUpdate { get; set; }

        public int CuCount { get { return boxMgr.CuCount; } }
        public int SliverCount { get { return boxMgr.SilverCount; } }
        public int GoldCount { get { return boxMgr.GoldCount; } }

        /// <summary>
        /// Unregisters exactly the timers and the seven listeners that OnInit and the open handlers
        /// set up.
        /// </summary>
        public void OnDispose()
        {
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(silverId);
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(goldId);
            MsgDispatcher.RemoveEventListener("SilverOpen", SilverOpen);
            MsgDispatcher.RemoveEventListener("GoldOpen", GoldOpen);
            MsgDispatcher.RemoveEventListener("CuprumOpen", CuprumOpen);
            MsgDispatcher.RemoveEventListener("BuyCuBox", BuyCuBox);
            MsgDispatcher.RemoveEventListener("BuySilverBox", BuySilverBox);
            MsgDispatcher.RemoveEventListener("BuyGoldBox", BuyGoldBox);
            MsgDispatcher.RemoveEventListener("Box_GainCuAndOpen", GetCuBoxAndOpen);
        }

        public void OnInit()
        {
            boxMgr = DataManagerPool.Instance.GetModel<BoxManager>();

            // The saved CD values are used as the timer lengths, so a countdown resumes where it
            // stopped. BoxManager.OnInit has already subtracted the seconds spent offline.
            float silverCD = boxMgr.GetData().silverCD;
            float goldCD = boxMgr.GetData().goldCD;
            // A countdown runs only while no box of that kind is held. With one or more boxes, it
            // waits until an open message finds the count back at zero.
            if (boxMgr.SilverCount <= 0)
                silverId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(silverCD, false, SilverComplete, null, SilverEveryTime);
            if (boxMgr.GoldCount <= 0)
                goldId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(goldCD, false, GoldComplete, null, GoldEveryTime);

            MsgDispatcher.AddEventListener("CuprumOpen", CuprumOpen);
            MsgDispatcher.AddEventListener("SilverOpen", SilverOpen);
            MsgDispatcher.AddEventListener("GoldOpen", GoldOpen);
            MsgDispatcher.AddEventListener("BuyCuBox", BuyCuBox);
            MsgDispatcher.AddEventListener("BuySilverBox", BuySilverBox);
            MsgDispatcher.AddEventListener("BuyGoldBox", BuyGoldBox);
            MsgDispatcher.AddEventListener("Box_GainCuAndOpen", GetCuBoxAndOpen);
        }
        public void GetCuBoxAndOpen(object[] arg)
        {
           
        }
        private void BuyCuBox(object[] arg)
        {
           
        }
        /// <summary>
        /// Only cancels the silver countdown; counts and CD data are left to other code.
        /// </summary>
        private void BuySilverBox(object[] arg)
        {
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(silverId);
        }
        private void BuyGoldBox(object[] arg)
        {
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(goldId);
        }
        private void CuprumOpen(object[] arg)
        {
           
        }
        private void SilverOpen(object[] arg)
        {
            // A new countdown starts only once no silver boxes remain. A CD at or near zero, for
            // example the 0 that SilverComplete sets, is replaced with 12 hours (43200 seconds),
            // so the timer is never started with a zero length.
            if (boxMgr.GetData().silverNum <= 0)
            {
                float silverCD = boxMgr.GetData().silverCD;
                if (silverCD <= 0.000001f)
                {
                    boxMgr.GetData().silverCD = 12 * 60 * 60;
                    silverCD = boxMgr.GetData().silverCD;
                }
                silverId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(silverCD, false, SilverComplete, null, SilverEveryTime);
            }
        }
        private void GoldOpen(object[] arg)
        {
            if (boxMgr.GetData().goldNum <= 0)
            {
                float goldCD = boxMgr.GetData().goldCD;
                if (goldCD <= 0.000001f)
                {
                    // 3 * 24 * 60 * 60 = 259200 seconds, three days.
                    boxMgr.GetData().goldCD = 3 * 24 * 60 * 60;
                    goldCD = boxMgr.GetData().goldCD;
                }
                goldId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(goldCD, false, GoldComplete, null, GoldEveryTime);
            }
        }
        /// <summary>
        /// The CD is zeroed so that the next SilverOpen with no boxes falls back to the 12-hour
        /// default. One box is then granted and listeners are told to refresh.
        /// </summary>
        private void SilverComplete()
        {
            boxMgr.SetSilverCD(0);
            boxMgr.AddSilverNum(1);
            MsgDispatcher.SendMessageGetKey("RefreshSilver");
        }
        /// <summary>
        /// Runs on each timer tick. The stored CD drops by one per tick, and this stored value is
        /// what BoxManager.SilverCD formats and what OnSave persists.
        /// </summary>
        private void SilverEveryTime()
        {
            boxMgr.GetData().silverCD--;
            MsgDispatcher.SendMessage("SilverCD");
        }
        private void GoldComplete()
        {
            boxMgr.SetGoldCD(0);
            boxMgr.AddGoldNum(1);
            MsgDispatcher.SendMessageGetKey("RefreshGold");
        }
        private void GoldEveryTime()
        {
            boxMgr.GetData().goldCD--;
            MsgDispatcher.SendMessage("GoldCD");
        }
        public void Updata(float elapseSeconds, float realElapseSeconds)
        {

        }
    }
}
