/*
 * Loads each game data table into its own dictionary once, then builds derived lookup maps from
 * them. Initialize calls ConfigRead.readConfig for each table with its dictionary, awaits the
 * single settings record and the overall load, and only then runs customRead, whose builders turn
 * one or two raw tables into maps keyed by type, name, node id or array position. Callers reach
 * all of this through Instance and must await Initialize before reading any derived map, since
 * those fields stay null until customRead assigns them. In four builders a duplicate key throws
 * and stops the rest; the others log or silently skip duplicates.
 */
using GameFramework;
using LitJson;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Proj_CarFactory
{
    /// <summary>
    /// 需要进行业务逻辑 获取的表在这里定义
    /// </summary>
    public class ConfigMgr
    {
        /// <summary>
        /// Set only after customRead finishes, so an exception anywhere in loading or building
        /// leaves it false and a later Initialize call runs the whole sequence again.
        /// </summary>
        private bool IsInitialize = false;

        #region 表头

        /// <summary>
        /// 检测界面
        /// </summary>
        public readonly Dictionary<object, UIMonitorConfigConfig> dicUIMonitorConfig = new Dictionary<object, UIMonitorConfigConfig>();

        /// <summary>
        /// UI node rows. InitModuleOpenCustom looks these up with the int ids from
        /// ModuleOpenConfig.UINodeId; a boxed int matches an int key by value, but a key of another
        /// numeric type such as long would not match.
        /// </summary>
        public readonly Dictionary<object, UINodeConfigConfig> dicUINodeConfig = new Dictionary<object, UINodeConfigConfig>();

        /// <summary>
        /// 任务类型定义表
        /// </summary>
        public readonly Dictionary<object, TaskTypeDefineConfig> dicTaskTypeDefine = new Dictionary<object, TaskTypeDefineConfig>();

        /// <summary>
        /// 任务表
        /// </summary>
        public readonly Dictionary<object, TaskConfig> dicTask = new Dictionary<object, TaskConfig>();

        /// <summary>
        /// 语言配置表
        /// </summary>
        public readonly Dictionary<object, LanguageConfig> dicLanguage = new Dictionary<object, LanguageConfig>();

        /// <summary>
        /// 品质表
        /// </summary>
        public readonly Dictionary<object, QualityConfig> dicQuality = new Dictionary<object, QualityConfig>();

        /// <summary>
        /// 语言图片
        /// </summary>
        public readonly Dictionary<object, LangImgArtConfig> dicLangImgArt = new Dictionary<object, LangImgArtConfig>();

        /// <summary>
        /// 奖励展示表
        /// </summary>
        public readonly Dictionary<object, RewardStyleConfig> dicRewardStyle = new Dictionary<object, RewardStyleConfig>();

        /// <summary>
        /// 改建表
        /// </summary>
        public readonly Dictionary<object, RebuildConfig> dicRebuild = new Dictionary<object, RebuildConfig>();

        /// <summary>
        /// 大数
        /// </summary>
        public readonly Dictionary<object, LargeNumConfig> dicLargeNum = new Dictionary<object, LargeNumConfig>();

        /// <summary>
        /// 引导表
        /// </summary>
        public readonly Dictionary<object, GuideConfig> dicGuide = new Dictionary<object, GuideConfig>();

        /// <summary>
        /// 特效表
        /// </summary>
        public readonly Dictionary<object, EffectConfig> dicEffect = new Dictionary<object, EffectConfig>();

        /// <summary>
        /// 研究类型表
        /// </summary>
        public readonly Dictionary<object, ResearchTypeConfig> dicResearchType = new Dictionary<object, ResearchTypeConfig>();

        /// <summary>
        /// 研究表
        /// </summary>
        public readonly Dictionary<object, ResearchConfig> dicResearch = new Dictionary<object, ResearchConfig>();

        /// <summary>
        /// 解锁配置表
        /// </summary>
        public readonly Dictionary<object, ModuleOpenConfig> dicModuleOpen = new Dictionary<object, ModuleOpenConfig>();

        /// <summary>
        /// 色彩表
        /// </summary>
        public readonly Dictionary<object, ColorArtConfig> dicColorArt = new Dictionary<object, ColorArtConfig>();

        /// <summary>
        /// 奖励表
        /// </summary>
        public readonly Dictionary<object, RewardConfig> dicReward = new Dictionary<object, RewardConfig>();

        /// <summary>
        /// 玩法关联表
        /// </summary>
        public readonly Dictionary<object, PlayFunctionConfig> dicPlayFunction = new Dictionary<object, PlayFunctionConfig>();

        /// <summary>
        /// 加速表
        /// </summary>
        public readonly Dictionary<object, SpeedUpConfig> dicSpeedUp = new Dictionary<object, SpeedUpConfig>();

        /// <summary>
        /// 摊位表
        /// </summary>
        public readonly Dictionary<object, StallConfig> dicStall = new Dictionary<object, StallConfig>();

        /// <summary>
        /// 汽车权重表
        /// </summary>
        public readonly Dictionary<object, CarTypeWeightConfig> dicCarTypeWeight = new Dictionary<object, CarTypeWeightConfig>();

        /// <summary>
        /// 汽车类型表
        /// </summary>
        public readonly Dictionary<object, CarTypeConfig> dicCarType = new Dictionary<object, CarTypeConfig>();

        /// <summary>
        /// 物品表
        /// </summary>
        public readonly Dictionary<object, ItemsConfig> dicItems = new Dictionary<object, ItemsConfig>();

        /// <summary>
        /// 道具包表
        /// </summary>
        public readonly Dictionary<object, ItemPackConfig> dicItemPack = new Dictionary<object, ItemPackConfig>();

        /// <summary>
        /// 音频表
        /// </summary>
        public readonly Dictionary<object, AudioConfig> dicAudio= new Dictionary<object, AudioConfig>();


        #endregion

        /// <summary>
        /// 单个表配置
        /// </summary>
        public SettingConfig settingConfig;


        /// <summary>
        /// Returns at once on any call after a completed run. Both awaits come before customRead
        /// because every derived map is built from the dictionaries filled here.
        /// </summary>
        public async Task Initialize()
        {
            if (IsInitialize)
            {
                return;
            }

            ConfigRead.readConfig<UIMonitorConfigConfig>(dicUIMonitorConfig); 
            ConfigRead.readConfig<UINodeConfigConfig>(dicUINodeConfig);
            ConfigRead.readConfig<TaskTypeDefineConfig>(dicTaskTypeDefine);
            ConfigRead.readConfig<TaskConfig>(dicTask);
            ConfigRead.readConfig<LanguageConfig>(dicLanguage);
            ConfigRead.readConfig<QualityConfig>(dicQuality);
            ConfigRead.readConfig<LangImgArtConfig>(dicLangImgArt);
            ConfigRead.readConfig<RewardStyleConfig>(dicRewardStyle);
            ConfigRead.readConfig<RebuildConfig>(dicRebuild);
            ConfigRead.readConfig<LargeNumConfig>(dicLargeNum);
            ConfigRead.readConfig<GuideConfig>(dicGuide);
            ConfigRead.readConfig<EffectConfig>(dicEffect);
            ConfigRead.readConfig<ResearchTypeConfig>(dicResearchType);
            ConfigRead.readConfig<ResearchConfig>(dicResearch);
            ConfigRead.readConfig<ModuleOpenConfig>(dicModuleOpen);
            ConfigRead.readConfig<ColorArtConfig>(dicColorArt);
            ConfigRead.readConfig<RewardConfig>(dicReward);
            ConfigRead.readConfig<PlayFunctionConfig>(dicPlayFunction);
            ConfigRead.readConfig<SpeedUpConfig>(dicSpeedUp);
            ConfigRead.readConfig<StallConfig>(dicStall);
            ConfigRead.readConfig<CarTypeWeightConfig>(dicCarTypeWeight);
            ConfigRead.readConfig<CarTypeConfig>(dicCarType);
            ConfigRead.readConfig<ItemsConfig>(dicItems);
            ConfigRead.readConfig<ItemPackConfig>(dicItemPack);
            ConfigRead.readConfig<AudioConfig>(dicAudio);
            // The settings record is one object returned by readConfigV, not a dictionary filled
            // in place.
            settingConfig= await ConfigRead.readConfigV<SettingConfig>();
            // Awaited before customRead so the builders see the loaded tables.
            await ConfigRead.waitLoadComplate();

            customRead();

            IsInitialize = true;
        }

        private static ConfigMgr _instance;
        /// <summary>
        /// Created on first access and never replaced; creating it loads nothing, so Initialize
        /// must still be awaited.
        /// </summary>
        public static ConfigMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigMgr();
                }

                return _instance;
            }
        }

    
        #region Method

        /// <summary>
        /// No builder reads another builder's output, only raw tables. Add on a duplicate key
        /// throws ArgumentException in the car type, weight, reward and node-to-module builders,
        /// which skips every builder after it and leaves IsInitialize false.
        /// </summary>
        private void customRead()
        {
            this.InitCarTypeDic();
            this.InitCarTypeWeightDic();
            this.InitReward();
            this.InitBigNumber();
            this.InitUINode_moduleIdMapping();
            this.InitUiNodeMapping();
            this.InitUIMonitorDic();
            this.InitModuleOpenCustom();
            this.InitSpeedUpDic();
        }


        #region InitUINode_moduleIdMapping
        /// <summary>
        /// Maps a UI node id to the moduleId of the module row that lists it. Example: module 5
        /// with UINodeId [101, 102] yields 101→5 and 102→5; a node id listed twice, in one module
        /// or in two, throws on the second Add.
        /// </summary>
        public Dictionary<int, int> uiNode_moduleIdMapping; 

        void InitUINode_moduleIdMapping()
        {
            uiNode_moduleIdMapping = new Dictionary<int, int>();
            foreach (var item in this.dicModuleOpen.Values)
            {
                for (int i = 0; i < item.UINodeId.Length; i++)
                {
                    uiNode_moduleIdMapping.Add(item.UINodeId[i], item.moduleId);
                }
            }
        }



        #endregion



        #region InitCarTypeDic
        /// <summary>
        /// 分类存储汽车类型表
        /// </summary>
        public Dictionary<int, Dictionary<int, CarTypeConfig>> carTypeDic;

        /// <summary>
        /// Groups car types by their type column, then by id. Example: rows (id 1, type 2) and (id
        /// 3, type 2) give carTypeDic[2] holding ids 1 and 3. An id repeated within one type
        /// throws.
        /// </summary>
        void InitCarTypeDic()
        {
            carTypeDic = new Dictionary<int, Dictionary<int, CarTypeConfig>>();
            foreach (var item in this.dicCarType)
            {
                if (!carTypeDic.ContainsKey(item.Value.type))
                {
                    Dictionary<int, CarTypeConfig> d = new Dictionary<int, CarTypeConfig>();
                    d.Add(item.Value.id, item.Value);
                    carTypeDic.Add(item.Value.type, d);
                }
                else
                {
                    carTypeDic[item.Value.type].Add(item.Value.id, item.Value);
                }
            }
        }




        #endregion


        #region InitCarTypeWeightDic


        /// <summary>
        /// 用类型获得权重表
        /// </summary>
        public Dictionary<int, Dictionary<int, CarTypeWeightConfig>> carTypeWeightDic;

        /// <summary>
        /// The same grouping as InitCarTypeDic applied to the weight rows: type first, then id,
        /// with an id repeated under one type throwing.
        /// </summary>
        void InitCarTypeWeightDic()
        {
            carTypeWeightDic = new Dictionary<int, Dictionary<int, CarTypeWeightConfig>>();
            foreach (var item in this.dicCarTypeWeight)
            {
                if (!carTypeWeightDic.ContainsKey(item.Value.type))
                {
                    Dictionary<int, CarTypeWeightConfig> d = new Dictionary<int, CarTypeWeightConfig>();
                    d.Add(item.Value.id, item.Value);
                    carTypeWeightDic.Add(item.Value.type, d);
                }
                else
                {
                    carTypeWeightDic[item.Value.type].Add(item.Value.id, item.Value);
                }
            }
        }



        #endregion

        #region InitReward


        /// <summary>
        /// 用类型获得奖励表
        /// </summary>
        public Dictionary<int, Dictionary<int, RewardConfig>> rewardDic;

        /// <summary>
        /// Groups reward rows by type, then id, so rewardDic[t] holds every reward row of type t. A
        /// type with no rows has no entry at all, so indexing it throws KeyNotFoundException.
        /// </summary>
        void InitReward()
        {
            rewardDic = new Dictionary<int, Dictionary<int, RewardConfig>>();
            foreach (var item in this.dicReward)
            {
                if (!rewardDic.ContainsKey(item.Value.type))
                {
                    Dictionary<int, RewardConfig> d = new Dictionary<int, RewardConfig>();
                    d.Add(item.Value.id, item.Value);
                    rewardDic.Add(item.Value.type, d);
                }
                else
                {
                    rewardDic[item.Value.type].Add(item.Value.id, item.Value);
                }
            }
        }



        #endregion






        #region InitBigNumber

        /// <summary>
        /// 用量级来获取大数单位缩写的接口
        /// </summary>
        public Dictionary<int, string> bigNumber;

        /// <summary>
        /// Keeps the first magName seen for each mag and silently drops later ones. It reads only
        /// Values, so it does not depend on the raw table's keys.
        /// </summary>
        void InitBigNumber()
        {
            bigNumber = new Dictionary<int, string>();
            foreach (var item in this.dicLargeNum.Values)
            {
                if (!bigNumber.ContainsKey(item.mag))
                {
                    bigNumber.Add(item.mag, item.magName);
                }
            }
        }



        #endregion




        #region InitUiNodeMapping

        /// <summary>
        /// 用uinode节点名获取节点id
        /// </summary>
        public Dictionary<string, int> uiNodeMapping;

        /// <summary>
        /// Maps a node name to its nodeId across all UIs, so the same node name under two different
        /// uiName values still counts as a duplicate here.
        /// </summary>
        void InitUiNodeMapping()
        {
            uiNodeMapping = new Dictionary<string, int>();
            foreach (var item in this.dicUINodeConfig.Values)
            {
                if (uiNodeMapping.ContainsKey(item.node))
                {
                    UnityEngine.Debug.LogError($"uinodeconfig包含相同的节点:" + item.node);
                    // A duplicate name is skipped, as the monitor table does, and later rows are
                    // still mapped.
                    continue;
                }
                uiNodeMapping.Add(item.node, item.nodeId);
            }
        }



        #endregion




        #region InitUIMonitorDic


        /// <summary>
        /// ui监测表
        /// </summary>
        public Dictionary<int, UIMonitorConfigConfig> UIMonitorDic;

        /// <summary>
        /// Re-keys monitor rows by the node they watch instead of by their own id; the first row
        /// for a nodeId is kept and each later one only logs an error.
        /// </summary>
        void InitUIMonitorDic()
        {
            UIMonitorDic = new Dictionary<int, UIMonitorConfigConfig>();
            foreach (var item in this.dicUIMonitorConfig.Values)
            {
                if (UIMonitorDic.ContainsKey(item.nodeId))
                {
                    Debug.LogError("UIMonitorConfig包含相同的nodeId:" + item.nodeId);
                    continue;
                }
                UIMonitorDic.Add(item.nodeId, item);
            }
        }




        #endregion



        #region InitSpeedUpDic


        /// <summary>
        /// 用type获取加速表
        /// type可以是数组
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> speedUpDic;

        /// <summary>
        /// The outer key is a position in a row's type array plus one, the inner key is the value
        /// at that position, and the stored value is the row id. Example: if row 7 with type [3, 5]
        /// is seen first, it sets speedUpDic[1][3] = 7 and speedUpDic[2][5] = 7; row 9 with type
        /// [3, 6] then leaves speedUpDic[1][3] at 7 and adds speedUpDic[2][6] = 9.
        /// </summary>
        void InitSpeedUpDic()
        {
            speedUpDic = new Dictionary<int, Dictionary<int, int>>();
            foreach (var item in this.dicSpeedUp.Values)
            {
                for (int i = 0; i < item.type.Length; i++)
                {
                    if (!speedUpDic.ContainsKey(i + 1))
                    {
                        Dictionary<int, int> d = new Dictionary<int, int>();
                        d.Add(item.type[i], item.id);
                        speedUpDic.Add(i + 1, d);
                    }
                    else
                    {
                        // A value already taken at this position is skipped with no log, so the
                        // first row seen wins.
                        if (!speedUpDic[i + 1].ContainsKey(item.type[i]))
                        {
                            speedUpDic[i + 1].Add(item.type[i], item.id);
                        }
                    }
                }
            }
        }




        #endregion


        #region InitModuleOpenCustom


        /// <summary>
        /// module以ui名字为key
        /// 然后是node节点
        /// </summary>
        public Dictionary<string, Dictionary<string, ModuleOpenConfig>> customModuleOpenDic;

        /// <summary>
        /// 自定义ui节点id
        /// </summary>
        void InitModuleOpenCustom()
        {
            // Builds a map from uiName to node name to module row, using each module's node ids.
            customModuleOpenDic = new Dictionary<string, Dictionary<string, ModuleOpenConfig>>();
            foreach (var item in this.dicModuleOpen.Values)
            {
                if (item.UINodeId.Length != 0)
                {
                    for (int i = 0; i < item.UINodeId.Length; i++)
                    {
                        // The indexer throws KeyNotFoundException when a module lists a node id
                        // missing from the node table, which ends customRead before IsInitialize
                        // is set.
                        var UINodeConfig = this.dicUINodeConfig[item.UINodeId[i]];
                        if (!customModuleOpenDic.ContainsKey(UINodeConfig.uiName))
                        {
                            Dictionary<string, ModuleOpenConfig> d = new Dictionary<string, ModuleOpenConfig>();
                            d.Add(UINodeConfig.node, item);
                            customModuleOpenDic.Add(UINodeConfig.uiName, d);
                        }
                        else
                        {
                            if (customModuleOpenDic[UINodeConfig.uiName].ContainsKey(UINodeConfig.node))
                            {
                                Debug.LogError("请检查" + UINodeConfig.uiName + "包含重复节点" + UINodeConfig.node);
                                // continue moves on to the module's next node id, and the module
                                // that first claimed the node keeps it. Because
                                // InitUINode_moduleIdMapping runs earlier and throws on any node
                                // id listed twice, this branch is reached only by two different
                                // node ids that share both uiName and node.
                                continue;
                            }
                            customModuleOpenDic[UINodeConfig.uiName].Add(UINodeConfig.node, item);
                        }
                    }
                }
            }
        }



        #endregion



        #endregion
    }
}
