/*
 * Connects the "GainCarTypeData" message to CarTypeManager. OnInit gets the manager from
 * DataManagerPool and subscribes to the message, and OnDispose unsubscribes, so OnInit must run
 * before any message arrives. Config lookups by car id go straight to the manager.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using Proj_CarFactory.Buff;
using Proj_CarFactory.UI;
using Proj_CarFactory.UI.MainMenu;
using Proj_CarFactory.Stall;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Proj_CarFactory.CarType
{
    public class CarTypeControl : ControlBase<CarTypeControl>, IControl
    {
        public bool ActiveUpdate { get; set; }
        private CarTypeManager carTypeMgr;
        
        public void OnDispose() {
            MsgDispatcher.RemoveEventListener("GainCarTypeData", GainCarTypeData);
        }

        public void OnInit() {
            carTypeMgr = DataManagerPool.Instance.GetModel<CarTypeManager>();
            MsgDispatcher.AddEventListener("GainCarTypeData", GainCarTypeData);
        }

        /// <summary>
        /// Expects arg[0] to be a List&lt;CarTypeConfig&gt; and arg[1] a value Convert.ToBoolean
        /// accepts. arg[2] is optional and is cast to PlayFunc when present; without it the mode is
        /// PlayFunc.Normal.
        /// </summary>
        private void GainCarTypeData(object[] arg) {
            List<CarTypeConfig> dataList = arg[0] as List<CarTypeConfig>;
            bool filter = Convert.ToBoolean(arg[1]);
            PlayFunc playFunc = PlayFunc.Normal;
            if (arg.Length > 2) {
                playFunc = (PlayFunc)arg[2];
            }
            
            carTypeMgr.GainCarList(dataList,filter,playFunc);
        }

        public CarTypeConfig GetCarTypeConfigById(int carid) {
            return carTypeMgr.GetCarTypeConfigById(carid);
        }
        
        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }
    }
}
