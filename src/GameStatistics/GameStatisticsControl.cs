/*
 * Front end for event statistics. Report, read and reset calls pass straight to
 * GameStatisticsManager, which owns the stored counts, and OnInit builds the table of getters for
 * events whose value comes from live game state. OnInit must run before any other member, since it
 * fetches the manager and creates dicGameEventValues, and that table must exist before
 * RegisteredGameEventValues runs. Updata and OnDispose do nothing.
 */
using GameFramework;
using System;
using System.Collections.Generic;

namespace Proj_CarFactory.GameStatistics
{
    public class GameStatisticsControl : ControlBase<GameStatisticsControl>, IControl
    {
        GameStatisticsManager dataManager;

        /// <summary>
        /// Created here and filled through GameStatisticsExpansion.RegisteredValueFunc.
        /// </summary>
        internal Dictionary<StatisticsEvent, Func<object[], object>> dicGameEventValues;

        public bool ActiveUpdate { get; set; }

        public void OnInit()
        {
            this.dataManager = DataManagerPool.Instance.GetModel<GameStatisticsManager>();
            this.dicGameEventValues = new Dictionary<StatisticsEvent, Func<object[], object>>();
            RegisteredGameEventValues();
        }

        /// <summary>
        /// Binds each value event to its getter. The getters reach the other controls only when
        /// invoked, so those controls need to exist when a value is read, not at this point.
        /// </summary>
        void RegisteredGameEventValues()
        {
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.GameCurrGlods, GameEventValueExpansion.GetCurrGlods);
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.GameCurrStock, GameEventValueExpansion.GetCurrStock);
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.CurrWorldCarShowCount, GameEventValueExpansion.GetCurrWorldCarShowCount);
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.OpenStallCount, GameEventValueExpansion.GetOpenStallCount);
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.StallLV, GameEventValueExpansion.GetStallLV);
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.StallGetCount, GameEventValueExpansion.GetStallGetCount);
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.ResearchStateBtId, GameEventValueExpansion.GetResearchStateBtId);
            GameStatisticsExpansion.RegisteredValueFunc(StatisticsEvent.GuideStateByID, GameEventValueExpansion.GetGuideStateBtId);
        }

        /// <summary>
        /// count defaults to 1; the manager skips events numbered 1000 or more and logs a warning.
        /// </summary>
        internal void ReportEvent(StatisticsEvent EventName, int count = 1)
        {
            this.dataManager.AddEventStatistics(EventName, count);
        }

        /// <summary>
        /// Gives the stored count only; value events (1000 and up) read as 0 here.
        /// </summary>
        internal int GetEventCount(StatisticsEvent EventName)
        {
            return this.dataManager.GetEventStatistics(EventName);
        }

        internal void ResetEventCount(StatisticsEvent EventName)
        {
            this.dataManager.ResetEventStatistics(EventName);
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }

        public void OnDispose()
        {
        }
    }
}
