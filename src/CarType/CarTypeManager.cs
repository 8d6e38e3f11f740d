/*
 * Tracks how far each car type has been collected, grouped by stall id and then by car id, and
 * turns award requests into chip rewards. OnInit builds this two-level map from the saved JSON, or
 * from the car-type config alone when nothing usable is saved; in both cases the first car met for
 * each stall starts at the first configured quality. GainCarList calls GainCar for each config to
 * roll a chip index, update quality and build a RewardItemData. It then credits the items through
 * SaveCarChip, at once or, for PlaneAD_A, through the reward popup callback, and writes everything
 * back with OnSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using Proj_CarFactory.Items;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Proj_CarFactory.CarType
{
    [ModelRegister("Proj_CarFactory")]
    public class CarTypeManager : DataManagerBase
    {
        /// <summary>
        /// The outer key is stallId and the inner key is carId. Both OnInit paths add one record
        /// for each configured car type, so lookups by stall and id work for every car in the
        /// config.
        /// </summary>
        private Dictionary<int, Dictionary<int, CarTypeItemData>> carTypeDic;
        private CarTypeData data;

        /// <summary>
        /// Passed to the reward popup in PlaneAD_A mode so that crediting the rolled items is left
        /// to the popup instead of happening inside GainCarList.
        /// </summary>
        private Action planeChipFun;

        public override void OnInit()
        {
            
            planeChipFun = SaveCarChip;
            
            // When the saved string is empty or maps to null, carTypeDic stays null and the
            // config-only fallback below builds the map.
            string localData = ReadLocalData();
            if (!string.IsNullOrEmpty(localData))
            {
                data = LitJson.JsonMapper.ToObject<CarTypeData>(localData);
                if (data != null)
                {
                    // Saved records are indexed by carId so each configured car can pick up its
                    // own progress. A duplicate carId in the save makes Add throw.
                    Dictionary<int, CarTypeItemData> dic = new Dictionary<int, CarTypeItemData>();
                    foreach (var item in data.carTypeList)
                    {
                        dic.Add(item.carId,item);
                    }
                    carTypeDic = new Dictionary<int, Dictionary<int, CarTypeItemData>>();
                    // The loop walks the config, not the save. Configured cars missing from the
                    // save get fresh records, and saved cars that are no longer configured are
                    // dropped.
                    foreach (var item in ConfigMgr.Instance.dicCarType)
                    {
                        if (!carTypeDic.ContainsKey(item.Value.stallId))
                        {
                            Dictionary<int, CarTypeItemData> stallCars = new Dictionary<int, CarTypeItemData>();
                            dic.TryGetValue(item.Value.id, out var first);
                            // A car with no saved record that is the first one met for its stall
                            // gets the first configured quality, so each stall starts with one
                            // usable car. Unsaved cars met later keep qualityId -1.
                            if (first == null)
                            {
                                first = new CarTypeItemData();
                                first.carId = item.Value.id;
                                first.qualityId = ConfigMgr.Instance.dicQuality.First().Value.id;
                            }
                            stallCars.Add(item.Value.id, first);
                            this.carTypeDic.Add(item.Value.stallId,stallCars);
                        }
                        else
                        {
                            dic.TryGetValue(item.Value.id, out var val);
                            if (val == null)
                            {
                                val = new CarTypeItemData();
                                val.carId = item.Value.id;
                            }
                            this.carTypeDic[item.Value.stallId].Add(val.carId,val);
                        }
                        
                    }
                }
            }
            // Fallback used when there is no save or it could not be read: the same layout, with
            // empty chip lists for every car.
            if(carTypeDic == null)
            {
                carTypeDic = new Dictionary<int, Dictionary<int, CarTypeItemData>>();
                foreach (var item in ConfigMgr.Instance.dicCarType)
                {
                    CarTypeItemData val = new CarTypeItemData();
                    val.chipList = new List<int>();
                    val.carId = item.Value.id;
                    val.qualityId = -1;

                    if (!carTypeDic.ContainsKey(ConfigMgr.Instance.dicCarType[val.carId].stallId))
                    {
                        Dictionary<int, CarTypeItemData> dic = new Dictionary<int, CarTypeItemData>();
                        val.qualityId = ConfigMgr.Instance.dicQuality.First().Value.id;
                        dic.Add(val.carId, val);
                        this.carTypeDic.Add(ConfigMgr.Instance.dicCarType[val.carId].stallId,dic);
                    }
                    else
                    {
                        this.carTypeDic[ConfigMgr.Instance.dicCarType[val.carId].stallId].Add(val.carId,val);
                    }
                    
                }
            }
        }


        /// <summary>
        /// rewardItems is replaced on every call, and SaveCarChip reads it later. A deferred
        /// PlaneAD_A credit therefore uses the list from the most recent call. Every config must be
        /// in carTypeDic, because GainCar returns null otherwise and the loop reads itemCount from
        /// its result.
        /// </summary>
        public void GainCarList(List<CarTypeConfig> dataList,bool filter,PlayFunc playFunc)
        {
            rewardItems = new List<RewardItemData>();
            for (int i = 0; i < dataList.Count; i++)
            {
                var item = GainCar(dataList[i],filter,playFunc);
                var count = item.itemCount;
                rewardItems.Add(item);
            }

            // PlaneAD_A defers crediting by handing planeChipFun to the popup. Every other mode
            // credits before the popup is shown. Progress is saved in both cases.
            if(playFunc == PlayFunc.PlaneAD_A)
            {
                GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(rewardItems,playFunc,planeChipFun);
            }
            else
            {
                SaveCarChip();
                GameFrameEntry.GetModule<UIModule>().Show<PubRewardPopUI>(rewardItems,playFunc);
            }
            
            OnSave();
        }

        /// <summary>
        /// Credits the itemId and itemCount of each reward built by the last GainCarList call
        /// through ItemsControl.
        /// </summary>
        public void SaveCarChip()
        {
            for (int i = 0; i < rewardItems.Count; i++)
            {
                ItemsControl.I.AddItem(rewardItems[i].itemId,rewardItems[i].itemCount);
            }
        }

        private string reportStr;

        /// <summary>
        /// Prefix of the repeat-chip report event; ReportRepeatChip appends a box item id to it.
        /// </summary>
        private string repeatChip = "Day0_Box_UseExtra_";

        /// <summary>
        /// Sends a one-time event named from the car id and its current quality id; for example,
        /// car 12 at quality 2 gives "Day0_Car_Progress_12_2". The config argument is not read.
        /// </summary>
        private void ReportProgress(CarTypeItemData itemData, CarTypeConfig config)
        {
            
            reportStr = $"{"Day0_Car_Progress_"}{itemData.carId}_{itemData.qualityId}";
            ReportManager.ReportOnceEvent(reportStr,false);
        }

        private List<RewardItemData> rewardItems;
        
        /// <summary>
        /// Rolls one chip for the car and returns its reward. The reward is ChipId when the chip is
        /// new, and RepeatChipId when the chip is already held or the car is at the last quality.
        /// When the chip count reaches the required count, the quality rises, the chips are cleared
        /// and level-up messages go out. The returned data is a Clone snapshot taken after the
        /// update, and tag holds the index to display.
        /// </summary>
        private RewardItemData GainCar(CarTypeConfig data, bool filter, PlayFunc playFunc)
        {
            
            if (carTypeDic.ContainsKey(data.stallId))
            {
                if (carTypeDic[data.stallId].ContainsKey(data.id))
                {
                    // qualityId -1 means the car is not owned yet. Its chips count toward the
                    // first quality's requirement, and completing that set sets quality 1.
                    if (carTypeDic[data.stallId][data.id].qualityId == -1)
                    {
                        CarTypeItemData cardData = carTypeDic[data.stallId][data.id];
                        int random = FilterRandomID(data,filter);
                        cardData.tag = random;
                        // A chip that is already held is not added again; tag still shows the
                        // rolled index.
                        if (cardData.chipList.Contains(random))
                        {
                            CarTypeItemData rdata = Copy(cardData);
                            
                            RewardItemData rewardData =  new RewardItemData(ItemConst.RepeatChipId,rdata);
                            ReportRepeatChip(playFunc);
                            
                            return rewardData;
                        }
                        else
                        {
                            cardData.chipList.Add(random);
                            // Example: the first quality needs 4 chips and 3 distinct chips are
                            // held. A fourth distinct chip completes the set, clears the list,
                            // unlocks the car with newPaper set and sends both messages.
                            if (cardData.chipList.Count == ConfigMgr.Instance.dicQuality.First().Value.chip)
                            {
                                cardData.chipList.Clear();
                                cardData.qualityId = 1;
                                random = FilterRandomID(data,filter);
                                cardData.newPaper = true;
                                ReportProgress(cardData,data);
                                MsgDispatcher.SendMessageGetKey("NewCarTypePaper",cardData);
                                MsgDispatcher.SendMessage("CarTypeQualityLevelUp",cardData);
                                CarTypeItemData tdata = Copy(cardData);
                                        
                                RewardItemData rewardData =  new RewardItemData(ItemConst.ChipId,tdata);
                                return rewardData;
                            }
                            else
                            {
                                CarTypeItemData tdata = Copy(cardData);
                                        
                                RewardItemData rewardData =  new RewardItemData(ItemConst.ChipId,tdata);
                                return rewardData;
                            }
                        }
                                
                    }
                    else
                    {
                        // Once a car is at the last configured quality, every roll becomes a
                        // repeat reward with tag 1, and its stored progress does not change.
                        if (ConfigMgr.Instance.dicQuality[carTypeDic[data.stallId][data.id].qualityId].id ==
                            ConfigMgr.Instance.dicQuality.Last().Value.id)
                        {
                            CarTypeItemData cardData = carTypeDic[data.stallId][data.id];
                            cardData.tag = 1;
                            CarTypeItemData rdata = Copy(cardData);
                                        
                            RewardItemData rewardData =  new RewardItemData(ItemConst.RepeatChipId,rdata);
                            ReportRepeatChip(playFunc);
                            
                            return rewardData;
                        }

                        // For an owned car, the roll range comes from the chip count of the next
                        // quality, clamped to the last quality by GetChipQuality.
                        int chipIndex = FilterRandomID(data,filter);
                        if (carTypeDic[data.stallId][data.id].chipList.Contains(chipIndex))
                        {
                            var chipQuality = GetChipQuality(data);
                            // A duplicate roll while the held chips already meet the next
                            // quality's count. If the raised quality is still below the last id,
                            // the car moves up and starts a new set with one random chip;
                            // otherwise the roll is a repeat reward. Example: quality 2 with last
                            // id 5 gives curQuality 3, which is below 5, so the car goes to
                            // quality 3.
                            if (carTypeDic[data.stallId][data.id].chipList.Count >=
                                ConfigMgr.Instance.dicQuality[chipQuality].chip)
                            {
                                int curQuality = carTypeDic[data.stallId][data.id].qualityId+1;
                                if (curQuality < ConfigMgr.Instance.dicQuality.Last().Value.id)
                                {
                                    
                                    CarTypeItemData cardData = carTypeDic[data.stallId][data.id];
                                    cardData.chipList.Clear();
                                    int random = RandomHelper.Random(0, (ConfigMgr.Instance.dicQuality[curQuality].chip)-1);
                                    cardData.chipList.Add(random);
                                    cardData.qualityId = ConfigMgr.Instance.dicQuality[curQuality].id;
                                    cardData.tag = cardData.chipList.Last();
                                    CarTypeItemData rdata = Copy(cardData);
                                        
                                    RewardItemData rewardData =  new RewardItemData(ItemConst.ChipId,rdata);
                                    MsgDispatcher.SendMessageGetKey("NewCarTypePaper",cardData);
                                    MsgDispatcher.SendMessage("CarTypeQualityLevelUp",cardData);
                                    ReportProgress(cardData,data);
                                    return rewardData;
                                }
                                else
                                {
                                    // Reached when the raised quality would be the last id or
                                    // beyond; progress is left as it is.
                                    CarTypeItemData cardData = carTypeDic[data.stallId][data.id];
                                    
                                    cardData.tag = cardData.chipList.Last();
                                    CarTypeItemData rdata = Copy(cardData);
                                        
                                    RewardItemData rewardData =  new RewardItemData(ItemConst.RepeatChipId,rdata);
                                    ReportRepeatChip(playFunc);
                                    
                                    return rewardData;
                                }

                            }
                            else
                            {
                                // A duplicate roll while the set is still incomplete. Nothing is
                                // stored, and chipList is non-empty because it contains the rolled
                                // index, so Last() has an element.
                                CarTypeItemData cardData = carTypeDic[data.stallId][data.id];
                                cardData.tag = cardData.chipList.Last();
                                CarTypeItemData rdata = Copy(cardData);
                                        
                                RewardItemData rewardData =  new RewardItemData(ItemConst.RepeatChipId,rdata);
                                ReportRepeatChip(playFunc);
                                
                                return rewardData;
                            }
                        }
                        else
                        {
                            // A new chip is stored and shown. If it completes the next quality's
                            // count, newPaper is set; while the raised id does not exceed the last
                            // id, the list is cleared and the quality advances. NewCarTypePaper is
                            // sent for every new chip, but this path does not send
                            // CarTypeQualityLevelUp.
                            CarTypeItemData cardData = carTypeDic[data.stallId][data.id];
                            cardData.chipList.Add(chipIndex);
                            cardData.tag = cardData.chipList.Last();
                            var chipQuality = GetChipQuality(data);
                            if (cardData.chipList.Count == (ConfigMgr.Instance.dicQuality[chipQuality].chip))
                            {
                                
                                cardData.newPaper = true;
                                int curQuality = carTypeDic[data.stallId][data.id].qualityId+1;
                                if (curQuality <= ConfigMgr.Instance.dicQuality.Last().Value.id)
                                {
                                    cardData.chipList.Clear();
                                    cardData.qualityId = curQuality;
                                    ReportProgress(cardData,data);
                                }
                            }
                            CarTypeItemData rdata = Copy(cardData);
                                
                            RewardItemData rewardData =  new RewardItemData(ItemConst.ChipId,rdata);
                            MsgDispatcher.SendMessageGetKey("NewCarTypePaper",cardData);
                            return rewardData;
                        }
                    }
                }
            }
            // Reached when the config's stall id or car id has no entry in carTypeDic.
            return null;
        }

        /// <summary>
        /// The reward keeps a snapshot, so later changes to tag or quality on the stored record
        /// leave it alone. The chip list is still shared with the record.
        /// </summary>
        private CarTypeItemData Copy(CarTypeItemData carType)
        {
            return (CarTypeItemData) carType.Clone();
        }

        /// <summary>
        /// Returns the current quality id plus one, clamped to the last configured id, which treats
        /// quality ids as consecutive integers. Examples: quality 4 with last id 5 gives 5, quality
        /// 5 also gives 5, and -1 gives 0.
        /// </summary>
        private int GetChipQuality(CarTypeConfig data)
        {
            var curQuality = carTypeDic[data.stallId][data.id].qualityId + 1;
            curQuality = curQuality > ConfigMgr.Instance.dicQuality.Last().Value.id
                ? ConfigMgr.Instance.dicQuality.Last().Value.id
                : curQuality;

            return curQuality;
        }

        /// <summary>
        /// Picks a chip index for the target quality. For a car at -1, the target is the first
        /// quality instead of GetChipQuality's 0. With filter, indices already held are skipped, so
        /// a new chip comes back while any remain, and 0 comes back when none do. Example: chip
        /// count 4 with {0,2} held gives a pick from {1,3}. Without filter, RandomHelper is given 0
        /// and chip-1, and held indices can come back.
        /// </summary>
        private int FilterRandomID(CarTypeConfig data,bool filter)
        {
            int random;
            var curQuality = GetChipQuality(data);
            var qulity = carTypeDic[data.stallId][data.id].qualityId == -1 ? ConfigMgr.Instance.dicQuality.First().Value.id : curQuality;
            if (filter)
            {
                List<int> list = new List<int>();
                for (int i = 0; i < ConfigMgr.Instance.dicQuality[qulity].chip; i++)
                {
                    if (!carTypeDic[data.stallId][data.id].chipList.Contains(i))
                    {
                        list.Add(i);
                    }
                }

                if (list.Count == 0)
                {
                    random = 0;
                }
                else
                {
                    random = RandomHelper.Randm(list);
                }
            }
            else
            {
                random = RandomHelper.Random(0, (ConfigMgr.Instance.dicQuality[qulity].chip) - 1);
            }

            return random;
        }

        /// <summary>
        /// Only CuBox and SliverBox send a report, named from the prefix plus that box's item id.
        /// The other listed sources, and any unlisted value, send nothing.
        /// </summary>
        public void ReportRepeatChip(PlayFunc playFunc)
        {
            switch (playFunc)
            {
                case PlayFunc.CuBox:
                    ReportManager.ReportEvent(repeatChip + ItemConst.CuItemId,0,false);
                    break;
                case PlayFunc.SliverBox:
                    ReportManager.ReportEvent(repeatChip + ItemConst.SliverItemId,0,false);
                    break;
                case PlayFunc.TaskSystem:
                case PlayFunc.Plane:
                case PlayFunc.PlaneAD_A:
                case PlayFunc.PlaneAD_B:
                case PlayFunc.Research_DiamondToGold:
                case PlayFunc.GoldBox:
                    break;
            }
        }
        /// <summary>
        /// Stores the given object itself as the car's record, but only when its stall and car id
        /// are already in the map; otherwise nothing changes. The car id must exist in the config,
        /// because config.stallId is read without a check.
        /// </summary>
        public void SetCarTypeDataByData(CarTypeItemData data)
        {
            CarTypeConfig config = GetCarTypeConfigById(data.carId);
            if (carTypeDic.ContainsKey(config.stallId))
            {
                if (carTypeDic[config.stallId].ContainsKey(data.carId))
                {
                    carTypeDic[config.stallId][data.carId] = data;
                    Debug.Log( data.carId +"----------" + data.qualityId );
                }
            }
        }

        public Dictionary<int, Dictionary<int, CarTypeItemData>> GetCarTypeDic()
        {
            return carTypeDic;
        }

        /// <summary>
        /// Returns null for an unknown stall id. GetCarTypeDataById calls TryGetValue on that
        /// result directly, so its stallId must be present.
        /// </summary>
        public Dictionary<int, CarTypeItemData> GetCarTypeDicByStallId(int stallId)
        {
            carTypeDic.TryGetValue(stallId, out Dictionary<int, CarTypeItemData> dic);
            return dic;
        }

        public CarTypeItemData GetCarTypeDataById(int stallId, int id)
        {
            GetCarTypeDicByStallId(stallId).TryGetValue(id, out CarTypeItemData data);
            return data;
        }
        
        public override void OnRelease()
        {
        }

        /// <summary>
        /// Flattens the map into carTypeList and serialises it with LitJson. The stall grouping is
        /// not saved, because OnInit rebuilds it from the config.
        /// </summary>
        public override void OnSave()
        {
            if (data == null)
            {
                data = new CarTypeData();
            }

            data.carTypeList = new List<CarTypeItemData>();
            foreach (var dic in carTypeDic)
            {
                foreach (var item in dic.Value)
                {
                    data.carTypeList.Add(item.Value);
                }
                
            }
            var localdata = LitJson.JsonMapper.ToJson(data);
            SaveLocalData(localdata);
        }

        /// <summary>
        /// Sends CarTypeQualityLevelUp for the first car in the stall's inner map, in dictionary
        /// enumeration order. The stall id must be in the map.
        /// </summary>
        public void Unlock(int stallId)
        {
            carTypeDic.TryGetValue(stallId, out var dic);
            var stall = dic.First();
            
            MsgDispatcher.SendMessage("CarTypeQualityLevelUp",stall.Value);
        }

        /// <summary>
        /// Reads the icon straight from the config, so an unknown carId throws
        /// KeyNotFoundException.
        /// </summary>
        public string GetSpriteIcon(int carId)
        {
            return ConfigMgr.Instance.dicCarType[carId].icon;
        }
        /// <summary>
        /// Logs an error and returns null when the id is not in the car-type config.
        /// </summary>
        public CarTypeConfig GetCarTypeConfigById(int id)
        {
            ConfigMgr.Instance.dicCarType.TryGetValue(id, out CarTypeConfig data);
            if (data == null)
            {
                Debug.LogError("车型表不包含id："+id);
            }
            return data;
        }
    }
    
}
