/*
 * Keeps every stall's saved state and earnings and derives production and upgrade figures from
 * them. OnInit reads settings and loads the JSON save through ReadLocalData; when nothing is
 * loaded, CreateData builds defaults from the stall config. stallDic maps stall id to its item
 * data and moneyDic maps the same ids to accumulated earnings as BigInteger, and the string
 * earnings field mirrors moneyDic and is refreshed before each save. Payouts per cycle are cached
 * per stall until a caller clears them. Level-up prices follow a geometric series over the config
 * rate, and GetMaxLevelUpTimes inverts that series against the player's gold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using GameFramework;
using System.Numerics;

namespace Proj_CarFactory.Stall
{
    /// <summary>
    /// Root object written to and read from the save as JSON; stallList is rebuilt from stallDic on
    /// every save.
    /// </summary>
    public class StallData
    {
        public List<StallItemData> stallList;
        public int stallSwitch;
        public int collectTimes;//当天激活自动卖车的次数
    }
    public class StallItemData
    {
        public int id;
        public int level;
        public bool unLock;
        public string earnings;
        public bool preStallUnlock;
        public StallState stallState;
        public StallCollectionStatu collectState;
        /// <summary>
        /// -1 is the value before any car type has been chosen for the stall.
        /// </summary>
        public int carTypeId = -1;
    }
    [ModelRegisterAttribute("Proj_CarFactory")]
    public class StallManager : DataManagerBase
    {
        Dictionary<int,StallItemData> stallDic;
        /// <summary>
        /// Same keys as stallDic; OnSave reads it for every stall in stallDic, so an id missing
        /// here throws.
        /// </summary>
        Dictionary<int, BigInteger> moneyDic;

        StallData data;

        #region 车场升级切换界面

        /// <summary>
        /// Defaults only; OnInit replaces all four with the settings config values.
        /// </summary>
        public int stalllevelUP1= 1;
        public int stalllevelUP2 = 10;
        public int stalllevelUP3 = 25;
        public int stalllevelUPMax = -1;

        #endregion

        public double levelUpT1;
        public double levelUpT2;
        /// <summary>
        /// Cycle-length threshold the loop state reads to switch to batched payouts.
        /// </summary>
        public double minT;

        public override void OnInit()
        {
            stalllevelUP1 = ConfigMgr.Instance.settingConfig.stalllevelUP1;
            stalllevelUP2 = ConfigMgr.Instance.settingConfig.stalllevelUP2;
            stalllevelUP3 = ConfigMgr.Instance.settingConfig.stalllevelUP3;
            stalllevelUPMax = ConfigMgr.Instance.settingConfig.stalllevelUPMax;
            levelUpT1= ConfigMgr.Instance.settingConfig.StallLevelUpT1;
            levelUpT2 = ConfigMgr.Instance.settingConfig.StallLevelUpT2;
            minT = ConfigMgr.Instance.settingConfig.StallCollectMinT;

            string json = ReadLocalData();
            // An empty save leaves stallDic null, so CreateData below builds defaults.
            if (!string.IsNullOrEmpty(json))
            {
                data = JsonMapper.ToObject<StallData>(json);
                if (data != null)
                {
                    stallDic = new Dictionary<int, StallItemData>();
                    moneyDic = new Dictionary<int, BigInteger> ();
                    foreach (var item in data.stallList)
                    {
                        stallDic.Add(item.id, item);
                        // Earnings are stored as strings and parsed back into BigInteger here.
                        moneyDic.Add(item.id, BigNumExtension.GetPowByString(item.earnings, false));
                    }
                }
            }
            AddUpMoneyCacheDic = new Dictionary<int, BigInteger>();
            CreateData();
        }
        public override void OnRelease()
        {
            
        }
        private void CreateData()
        {
            // Runs only when no save was loaded or after ClearStall nulled the dictionary.
            if (stallDic==null)
            {
                data = new StallData();
                data.stallSwitch = stalllevelUP1;
                stallDic = new Dictionary<int, StallItemData>();
                moneyDic = new Dictionary<int, BigInteger>();
                bool isTheFirstOne = true;
                foreach (var item in ConfigMgr.Instance.dicStall)
                {
                    StallItemData tmp = new StallItemData();
                    tmp.id = item.Value.id;
                    tmp.level = 1;
                    // Only the first entry enumerated from the config starts unlocked, UnSelected
                    // and with "0" earnings; the others keep the field defaults.
                    if (isTheFirstOne)
                    {
                        tmp.earnings ="0";
                        tmp.unLock = true;
                        tmp.stallState = StallState.UnSelected;
                        tmp.preStallUnlock = true;
                        isTheFirstOne = false;
                    }
                    stallDic.Add(tmp.id, tmp);
                    moneyDic.Add(tmp.id, BigInteger.Zero);
                }
            }            
        }

        public void AddCollectTimes()
        {
            data.collectTimes++;
        }   

        public int GetCollectTimes()
        {
            return data.collectTimes;
        }     

        public void ClearCollectTimes()
        {
            data.collectTimes = 0;
        }

        public override void OnSave()
        {
            if (data==null)
            {
                data = new StallData();                
            }
            // Copies the current items, then overwrites each earnings string from moneyDic, which
            // is what the next load parses.
            data.stallList = new List<StallItemData>(stallDic.Values);
            for (int i = 0; i < data.stallList.Count; i++)
            {
                data.stallList[i].earnings = moneyDic[data.stallList[i].id].ToString();
            }
            string json = JsonMapper.ToJson(data);
            SaveLocalData(json);
        }      

        public Dictionary<int, StallItemData> GetStallDic()
        {
            return stallDic;
        }

        public StallItemData GainStallAddupMoney(StallItemData data, out bool collect)
        {
            // Returns the stored item for the id rather than the argument and zeroes its earnings;
            // collect tells whether there was anything to collect. Unknown ids return null with
            // collect false.
            if (stallDic.ContainsKey(data.id))
            {
                collect = moneyDic[data.id] != 0;
                moneyDic[data.id] = 0;
                return stallDic[data.id];
            }
            else
            {
                collect = false;
                return null;
            }
        }

        public BigInteger GetAddUpMoney(StallItemData data)
        {
            // An unknown id leaves result at BigInteger zero.
            moneyDic.TryGetValue(data.id, out BigInteger result);
            return result;
        }

        public void SetStallSwitch(int index)
        {
            data.stallSwitch = index;
        }

        /// <summary>
        /// 获取车场开关的当前状态 
        /// </summary>
        /// <returns></returns>
        public int GetStallSwitch()
        {
            // Before any data exists, the first level-up step is reported.
            if (data == null)
                return stalllevelUP1;
            return data.stallSwitch;
        }

        /// <summary>
        /// 根据车场id获取StallData
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public StallItemData GetStallItemDataById(int id)
        {
            stallDic.TryGetValue(id,out var value);
            return value;
        }
        public StallItemData AddUpOnceMoney(int id,double T)
        {
            StallItemData tmpdata = GetStallItemDataById(id);
            // The payout is computed only on the first call for an id and reused afterwards, so T
            // only counts then. If the first call caches 100 with T 1, a later call with T 5 still
            // adds 100 until the cache entry is removed.
            if(!AddUpMoneyCacheDic.ContainsKey(id))
            {
                BigInteger addMoney = CacheAddUpMoney(id, T);
                AddUpMoneyCacheDic.Add(id, addMoney);
            }
            moneyDic[tmpdata.id] += AddUpMoneyCacheDic[id];
            // The string copy is kept in step with the running total.
            tmpdata.earnings = moneyDic[tmpdata.id].ToString();
            return tmpdata;
        }

        public void RemoveAddUpCacheMoney(int id)
        {
            AddUpMoneyCacheDic.Remove(id);
        }


        public void RemoveAddUpCacheMoney()
        {
            AddUpMoneyCacheDic.Clear();
        }

        Dictionary<int, BigInteger> AddUpMoneyCacheDic;

        BigInteger CacheAddUpMoney(int id,double T)
        {
            var data = GetStallItemDataById(id);
            var outPut=BigNumExtension.GetPowByString( ConfigMgr.Instance.dicCarType[data.carTypeId].output, true);
            BigInteger rate = GlobaDataManager.GetStallOnceProfitRate(id, false);
            var saleRate = GlobaDataManager.GetSaleRate();
            // Output from the car type config, times the stall's profit rate as a percentage,
            // times T, times the sale rate. With output 1000, rate 150 and T 0.5 this gives 1500
            // and then 750 before the sale rate; the division by 100 is integer division, so
            // remainders are dropped.
            return BigNumExtension.MulityWithFloat(BigNumExtension.MulityWithFloat((outPut * rate)/100,T),saleRate);
        }
        public StallItemData AddUpMoneyByBig(int id, BigInteger money)
        {
            var tmpdata = GetStallItemDataById(id);
            // Adds the amount directly, bypassing the per-stall cache.
            moneyDic[tmpdata.id] += money;
            tmpdata.earnings = moneyDic[tmpdata.id].ToString();
            return tmpdata;
        }

        public BigInteger GetAddUpMoneyById(int stallId)
        {
            moneyDic.TryGetValue(stallId, out var res);
            return res;
        }

        public void SetStallItemDataByData(StallItemData _data)
        {
            stallDic[_data.id] = _data;
        }

        public double GetProductTime(int stallId)
        {
            int tmp=GetStallItemDataById(stallId).id;
            // Cycle length in seconds: the config time for the stall scaled by its current work
            // time multiple.
            return GlobaDataManager.GetWorkTimeMultiple(stallId) * ConfigMgr.Instance.dicStall[tmp].time;
        }

        public BigInteger GetProductSpeedWhole(double time = 1)
        {
            BigInteger result = 0;
            foreach (var item in ConfigMgr.Instance.dicStall)
            {
               // Sums only stalls in the Loop collect state; GetProductSpeed also gives zero for
               // stalls that are not Selected.
               if( GetStallItemDataById(item.Value.id).collectState== StallCollectionStatu.Loop)
                {
                    result += GetProductSpeed(item.Value.id);
                }
            }
            return BigNumExtension.MulityWithFloat(result, time);
        }

        /// <summary>
        /// 获取每秒钟产出的量
        /// </summary>
        /// <param name="IsRuning">运行的产出量和闲置的产出量可能不一样</param>
        /// <returns></returns>
        public BigInteger GetProductSpeed(int stallId, bool IsRuning = true)
        {
            var data = GetStallItemDataById(stallId);
            if (data.stallState != StallState.Selected)
            {
                return BigInteger.Zero;
            }
            if (data.collectState!=StallCollectionStatu.Loop)
            {
                return 0;
            }
            double time = GetProductTime(stallId);
            var output = BigNumExtension.GetPowByString(ConfigMgr.Instance.dicCarType[data.carTypeId].output, true);
            BigInteger rate = GlobaDataManager.GetStallOnceProfitRate(stallId, !IsRuning);          

            // Per-cycle value, then divided by the cycle length: output 1000 at rate 100 with a
            // 2-second cycle gives 1000 per cycle and 500 per second. IsRuning false passes true
            // as the rate lookup's second argument.
            BigInteger evenValue = (output * rate) / 100;
            double cd = 1.0f /time;
            return BigNumExtension.MulityWithFloat(evenValue,cd);
        }

        /// <summary>
        /// Shared field overwritten on each GetLevelUpPrice call.
        /// </summary>
        BigInteger cost;
        /// <summary>
        /// 升级价格
        /// </summary>
        /// <param name="stallId">升级哪辆车</param>
        /// <param name="bat">升几级</param>
        /// <returns>所需金币数</returns>
        public BigInteger GetLevelUpPrice(int stallId,int bat)
        {
            stallDic.TryGetValue(stallId, out var data);
            StallConfig config = ConfigMgr.Instance.dicStall[stallId];
            double pow1 = Math.Pow(config.rate, data.level - 1);
            double pow2 = (1 - Math.Pow(config.rate, bat));
            // Sum of bat terms of a geometric series starting at rate^(level-1). With rate 1.1,
            // level 1 and bat 2 it is (1 - 1.21) / (1 - 1.1) = 2.1, so two levels cost 2.1 times
            // the base cost before the cost multiple.
            double dGet = pow1 * pow2 / (1 - config.rate);
            if (double.IsInfinity(dGet))
            {
                // If the double sum overflows, it is recomputed in float with bat set to 500.
                bat = 500;
                dGet = Mathf.Pow((float)config.rate, data.level - 1) * (1 - Mathf.Pow((float)config.rate, bat)) / (1 - (float)config.rate);
            }
            dGet *= GlobaDataManager.GetLvCostMultiple(stallId);//花销倍率
            if (data.level < 50)
            {
                // Below level 50 the cost is rounded to the nearest hundred: 2349 plus 50 is 2399,
                // divided by 100 gives 23, and times 100 gives 2300.
                cost = (BigNumExtension.MulityWithFloat(BigNumExtension.GetPowByString(config.cost, true), dGet) + BigInteger.Parse("50")) / 100 * 100;
            }
            else
            {
                if (double.IsInfinity(dGet))
                {
                    // From level 50 on, an infinite sum is clamped to double.MaxValue and no
                    // rounding is applied.
                    dGet = double.MaxValue;
                }
                cost = BigNumExtension.MulityWithFloat(BigNumExtension.GetPowByString(config.cost, true), dGet);
            }
            return cost;
        }
        /// <summary>
        /// 计算的是能升级的最大倍数。n为[1，10000]的整数。n为10000表示没任何限制，按最高10000次计算
        /// n = Log(1-当前钞票数 ÷ （初始价格 ×等级上调价格/100）×（1- 倍率）÷ 初始价格 ÷（1-倍率) ,等级上调价格/100）
        /// n=math.floor(n)
        /// </summary>
        /// <param name="stallid"></param>
        /// <returns></returns>
        public int GetMaxLevelUpTimes(int stallid)
        {
            StallConfig config = ConfigMgr.Instance.dicStall[stallid];
            StallItemData data = GetStallItemDataById(stallid);
            BigInteger scaledGold = BigNumExtension.MulityWithFloat(Proj_CarFactory.Player.PlayerControl.I.glods, (1 - config.rate));            
            BigInteger levelCost = BigNumExtension.MulityWithFloat(BigNumExtension.GetPowByString(config.cost, true), Math.Pow(config.rate,data.level - 1));
            var costMultiple=GlobaDataManager.GetLvCostMultiple(stallid);
            scaledGold = BigNumExtension.MulityWithFloat(scaledGold, 1 / costMultiple);
            float n;
            // Ratios of at least 1 take the logarithm of the whole ratio, which holds past the range
            // of a double; smaller ones need fractional division and float Log.
            if (Abs(scaledGold) >= Abs(levelCost))
            {
                // With rate 2, level 1, base cost 100, cost multiple 1 and 700 gold, scaledGold is
                // -700 and this branch gives (log 800 - log 100) / log 2 = 3; 100 + 200 + 400 is
                // exactly 700.
                n = (float)((BigInteger.Log(levelCost - scaledGold) - BigInteger.Log(levelCost)) / Math.Log(config.rate));
            }
            else
            {
                n = Mathf.Log(1 -BigNumExtension.Division(scaledGold , levelCost), (float)config.rate);
            }            
            int res = Mathf.FloorToInt(n);
            // At least 1 is returned even when the gold cannot pay for one level, and at most
            // 10000.
            res = res <= 0 ?  1: res;
            res = res > 10000 ? 10000 : res;     
            // The price is rounded, so a count whose rounded price passes the gold is lowered.
            while (res > 1 && GetLevelUpPrice(stallid, res) > Proj_CarFactory.Player.PlayerControl.I.glods) res--;
            return res;

            static BigInteger Abs(BigInteger num)
            {
                return BigInteger.Abs(num);
            }
        }

        /// <summary>
        /// 车场ID和升级等级
        /// </summary>
        /// <param name="stallId"></param>
        /// <param name="bat"></param>
        public void LevelUp(int stallId, int bat, bool refreshView=true, bool charge=true)
        {
            int newType = 1;
            // Unless paid otherwise, gold is charged before the level changes, at the current level's price.
            if (charge) Proj_CarFactory.Player.PlayerControl.I.ConsumeVirtualCurrency(VirtualCurrency.Gold, GetLevelUpPrice(stallId, bat), 0);
            StallItemData data;
            stallDic.TryGetValue(stallId, out data);

            if(!ConfigMgr.Instance.dicSpeedUp.TryGetValue(data.level, out SpeedUpConfig config))
            {
                config = ConfigMgr.Instance.dicSpeedUp.Last().Value;
            }
            // The speed-up type of the current level; levels missing from the table use its last
            // entry, and the type array is indexed by stall id starting from 1.
            int oldType = config.type[stallId - 1];

            data.level += bat;
            if(!ConfigMgr.Instance.dicSpeedUp.TryGetValue(data.level, out  config))
            {
                config = ConfigMgr.Instance.dicSpeedUp.Last().Value;
            }
            newType = config.type[stallId - 1];

            // Crossing into another speed-up type plays a different sound than a plain level-up.
            if (oldType != newType)
                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)AudioName.LVSpeedUp);
            else
                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, (int)AudioName.StallLvUp);
            stallDic[stallId] = data;
            GlobaDataManager.ReshWorkTimeMultiple();
            if (refreshView)
            {
                // The per-stall message name ends with the stall id and is sent only when
                // refreshView is set, while "Stall_LevelUpOver" is always sent.
                MsgDispatcher.SendMessage("StallLevelUp" + data.id, data);
            }
            MsgDispatcher.SendMessage("Stall_LevelUpOver");
        }

        /// <summary>
        /// 获取车场当前状态
        /// </summary>
        /// <param name="stallId"></param>
        /// <returns></returns>
        public StallState GetStallState(int stallId)
        {
            StallItemData data;
            stallDic.TryGetValue(stallId, out data);
            return data.stallState;
        }

        public int GetOpenCarNum()
        {
            int res = 0;
            foreach (var item in stallDic.Values)
            {
                if (item.stallState == StallState.Selected)
                {
                    res++;
                }
            }
            return res;
        }

        public int GetUnLockCarNum()
        {
            int res = 0;
            foreach (var item in stallDic.Values)
            {
                // Any state other than Locked counts as unlocked, so Selected stalls are counted
                // too.
                if (item.stallState!=StallState.Locked)
                {
                    res++;
                }
            }
            return res;
        }

        public float GetSpeedUpProgress(int stallid,int level)
        {
            int begin=1;
            int end = 1;
        
            // A level absent from the speed-up table reports full progress.
            if (!ConfigMgr.Instance.dicSpeedUp.TryGetValue(level, out var config1))
            {
                return 1f;
            }           
            
            if(ConfigMgr.Instance.speedUpDic.TryGetValue(stallid,out var dict))
            {
                // The thresholds must be in ascending order, since the loop takes the first value
                // above the level as the end.
                foreach (var item in dict.Values)
                {
                    if (item > level)
                    {
                        end = item;
                        break;
                    }
                    else
                    {
                        begin = item;
                    }
                }
            }                        
            // Progress between the last threshold at or below the level and the next one above,
            // e.g. thresholds 10 and 25 at level 16 gives 0.4. If no threshold is above the level,
            // end stays 1 and the progress is full.
            return end > level ? (float)(level - begin) / (end - begin) : 1f;
        }

        public void ClearStall()
        {
            // Nulling the dictionary makes CreateData rebuild everything, including a new
            // StallData, so collectTimes and stallSwitch are reset too.
            stallDic.Clear();
            stallDic = null;
            CreateData();
        }
    }
}
