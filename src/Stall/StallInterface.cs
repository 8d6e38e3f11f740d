/*
 * Contracts linking a stall's collection logic to its view: the collector holds StallItemData, a
 * callback, a progress time and an IStallView, and the view draws data, money, progress, level-up,
 * effect and guide states. A collection status enum sits between them, with Idle as its default 0.
 */
using UnityEngine;
using System;
using GameFramework;

namespace Proj_CarFactory.Stall {
    /// <summary>
    /// 摊位数据。。。
    /// </summary>
    public interface IStallCollect {
        Action<StallItemData> action { get; set; }
        IStallView view { get; set; }
        StallItemData data { get; set; }
        /// <summary>
        /// Callers may omit T, which then is 1f.
        /// </summary>
        void AddupOnceMoney(float T = 1f);
        float timeProcess { get; set; }
    }

    public enum StallCollectionStatu {
        Idle,
        Once,
        Loop
    }

    public interface IStallView {
        void InitView(GameObject obj);
        void Refresh(StallItemData _data);
        void RefreshMoney();
        /// <summary>
        /// Progress takes a float value against a double whole value; callers may omit isLoop,
        /// which then is false.
        /// </summary>
        void UpDateProgress(float value, double wholeValue, bool isLoop = false);
        void AddupMoney(StallItemData data);
        void CollectMoney(StallItemData data);
        void LevelUpOpen();
        void LevelUpClose();
        void LevelUp();
        void HideSeleceIcon();
        void SetActiveProgress(bool active);
        void RefreshLevelUpView(StallItemData _data);
        void RefreshEffect();
        void ShowGuide(bool show);
        void RefreshMoneyBatSwitch();
        void OnDispose();
    }
}
