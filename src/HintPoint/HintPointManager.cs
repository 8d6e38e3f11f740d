/*
 * Data manager holding a lookup of hint conditions by string id. OnInit creates an empty
 * dictionary and RegisterCondition adds nothing, so GetPointCondition returns null for any id.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Proj_CarFactory.HintPoint
{
    [ModelRegister("Proj_CarFactory")]
    public class HintPointManager : DataManagerBase
    {
        private Dictionary<string, HintPointCondition> conditionDic;


        public override void OnInit()
        {
            conditionDic = new Dictionary<string, HintPointCondition>();
            RegisterCondition();
        }


        private void RegisterCondition()
        {
        }

        public override void OnRelease()
        {
        }

        public override void OnSave()
        {
        }

        public HintPointCondition GetPointCondition(string id)
        {
            HintPointCondition con;
            // TryGetValue leaves con null on a miss.
            conditionDic.TryGetValue(id, out con);
            return con;
        }
    }
}
