/*
 * Displays one reward entry. SetData looks up the item's config, sets the icon and a count label,
 * and for car fragments builds a masked car icon inside a quality frame. Repeat fragments also run
 * a timed animation that shrinks the entry, swaps in another item icon and grows it back.
 * SetPlayFuncType records which feature granted the reward so SetRewardReport can send a matching
 * analytics event, and SetRewardStyle scales the entry and its label font. SetRewardReport reads
 * itemConfig, so SetData has to run first.
 */
using System;
using System.Linq;
using System.Numerics;
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Items;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Proj_CarFactory.UI.MainMenu
{
    public class RewardItem : BaseItem
    {
        /// <summary>
        /// item事件
        /// </summary>
        public System.Action onClick;
        
        private DG.Tweening.Sequence changeIconSequence;

        /// <summary>
        /// Duration in seconds of each of the two scale steps in ItemChangeAnim.
        /// </summary>
        private float changeAnimTime = 1.2f;
        /// <summary>
        /// Delay in seconds before ItemChangeAnim starts shrinking the entry.
        /// </summary>
        private float animWaitTIme = 0.6f;

        /// <summary>
        /// Rotation passed with effect 2 when SetData shows it under iconObj.
        /// </summary>
        private Vector3 effectRot = new Vector3(-90, 0, 0);

        /// <summary>
        /// Stays Normal until SetPlayFuncType is called, and SetRewardReport sends nothing while it
        /// is Normal.
        /// </summary>
        private PlayFunc PlayFuncType = PlayFunc.Normal;

        /// <summary>
        /// 道具数据
        /// </summary>
        public RewardItemData rewardItemData;
        
        /// <summary>
        /// 道具配置
        /// </summary>
        public ItemsConfig itemConfig;
        
        
        /// <summary>
        /// 奖励物体
        /// </summary>
        private GameObject GameObject;
        
        /// <summary>
        /// Its transform is the parent for the effect shown in SetData.
        /// </summary>
        private CanvasRenderer iconObj;
        
        /// <summary>
        /// 道具图片
        /// </summary>
        private Image imgAirborneSupply;

        /// <summary>
        /// 替换的图片
        /// </summary>
        private Image imgAirborneItem;

        /// <summary>
        /// 数量文本
        /// </summary>
        private Text textAirborneSupplyTip;

        /// <summary>
        /// 汽车品质
        /// </summary>
        private Image carQualityImg;

        /// <summary>
        /// 汽车碎片
        /// </summary>
        private GameObject chipImg;

        /// <summary>
        /// 汽车碎片数量
        /// </summary>
        private Text chipTxt;


        /// <summary>
        /// Plays the reward sound as soon as the item wakes, before any data is set.
        /// </summary>
        protected override void Awake()
        {
            UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2003);
        }
        
        public void SetPlayFuncType(PlayFunc type)
        {
            PlayFuncType = type;
        }
        
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="data"></param>
        public void SetData(RewardItemData data)
        {
            // Stored first because the branches below and SetRewardReport read rewardItemData and
            // itemConfig.
            rewardItemData = data;
            itemConfig = ItemsControl.I.GetItem(rewardItemData.itemId);
            UIExtension.SetSprite(imgAirborneSupply, itemConfig.icon, "PublickIcon");
            GameFrameEntry.GetModule<EffectModule>().Show(2, Vector3.zero, effectRot, iconObj.transform);
            // The replacement image starts hidden, and only the repeat-fragment animation shows
            // it.
            imgAirborneItem.gameObject.SetActive(false);
            switch (itemConfig.type)
            {
                case (int) ItemType.Currency:
                    switch (itemConfig.subType)
                    {
                        case (int) CurrencyType.Gold:
                            // The count is parsed from its string form into a BigInteger. A count
                            // of zero is displayed as 100, so a reward of 0 reads as the localized
                            // name, then x, then BigToString of 100.
                            BigInteger goldNum = BigInteger.Parse(rewardItemData.itemCount.ToString());
                            if (goldNum.IsZero)
                            {
                                goldNum = BigInteger.One * 100;
                            }
                            textAirborneSupplyTip.text = $"{GameFrameEntry.GetModule<LangModule>().Get(itemConfig.name.key)}x{goldNum.BigToString()}";
											
                            break;
                        case (int) CurrencyType.Energy:
                            // Same as gold, but a count of zero is displayed as 1000.
                            BigInteger energyNum = BigInteger.Parse(data.itemCount.ToString());
                            if (energyNum.IsZero)
                            {
                                energyNum = BigInteger.One * 1000;
                            }
                            textAirborneSupplyTip.text = $"{GameFrameEntry.GetModule<LangModule>().Get(itemConfig.name.key)}x{energyNum.BigToString()}";
                            break;
                        case (int) CurrencyType.Diamond:
                            // Diamonds show the raw count without BigInteger formatting.
                            textAirborneSupplyTip.text = $"{GameFrameEntry.GetModule<LangModule>().Get(itemConfig.name.key)}x{rewardItemData.itemCount.ToString()}";
                            break;
                    }
                    break;
                
                
                
                case (int) ItemType.Car:
                    switch (itemConfig.subType)
                    {
                        case (int) CarItemType.Car:
                            textAirborneSupplyTip.text = $"{GameFrameEntry.GetModule<LangModule>().Get(itemConfig.name.key)}x{rewardItemData.itemCount.ToString()}";
                            break;
                        
                        
                        case (int) CarItemType.EBumper:
                            textAirborneSupplyTip.text = $"{GameFrameEntry.GetModule<LangModule>().Get(itemConfig.name.key)}x{rewardItemData.itemCount.ToString()}";
                            break;
											
                        case (int) CarItemType.EEngine:
                            textAirborneSupplyTip.text = $"{GameFrameEntry.GetModule<LangModule>().Get(itemConfig.name.key)}x{rewardItemData.itemCount.ToString()}";
                            break;
                        
                        case (int) CarItemType.NormalFrag:
                            // For fragments, itemCount holds a CarTypeItemData instead of a
                            // number. The as cast yields null for any other object, and carId must
                            // be a key in dicCarType or the indexer throws.
                            CarTypeItemData normalFrag = data.itemCount as CarTypeItemData;
                            CarTypeConfig carTypeConfig = ConfigMgr.Instance.dicCarType[normalFrag.carId];
                            // The label joins the car name and the item name with no separator.
                            textAirborneSupplyTip.text = $"{carTypeConfig.name.Value}{itemConfig.name.Value}";
                            carQualityImg.gameObject.SetActive(true);
                            chipImg.SetActive(true);
                            // The chip count shows tag plus one, so a tag of 0 displays 1.
                            chipTxt.text = (normalFrag.tag+1).ToString();
                            // The atlas name comes from the first character of the car icon name,
                            // parsed as an integer. An icon named 3abc loads from atlas 3CarIcon,
                            // and a non-digit first character makes Convert.ToInt32 throw.
                            UIExtension.SetSprite(imgAirborneSupply, carTypeConfig.icon, $"{Convert.ToInt32(carTypeConfig.icon[0].ToString())}CarIcon");
                            // Above quality 1, an empty chipList steps the frame down one level.
                            // QualityId 3 with no chips shows quality_2, and with chips it shows
                            // quality_3. Quality 1 or below uses the id of the first entry
                            // enumerated from dicQuality.
                            if (normalFrag.qualityId > 1)
                            {
                                if (normalFrag.chipList.Count == 0)
                                {
                                    UIExtension.SetSprite(carQualityImg, "quality_"+(normalFrag.qualityId-1), "QualityIcon");
                                }
                                else
                                {
                                    UIExtension.SetSprite(carQualityImg, "quality_"+normalFrag.qualityId, "QualityIcon");
                                }
                            }
                            else
                            {
                                UIExtension.SetSprite(carQualityImg, "quality_"+ ConfigMgr.Instance.dicQuality.First().Value.id, "QualityIcon");
                            }
                            // The icon is resized, moved under the quality frame and given a
                            // MeshImage bound to the frame's MeshMask, so it is drawn clipped by
                            // that frame.
                            imgAirborneSupply.rectTransform.sizeDelta=new Vector2(100f,75f);
                            imgAirborneSupply.transform.SetParent(carQualityImg.transform);
                            MeshMask mask=carQualityImg.GetComponent<MeshMask>();
                            imgAirborneSupply.gameObject.AddComponent<MeshImage>().mask=mask;
                            break;
                        
                        
                        
                        case (int) CarItemType.RepeatFrag:
                            // Builds the same fragment display as NormalFrag; after that, the
                            // label is replaced and the swap animation starts.
                            CarTypeItemData repeatFrag = data.itemCount as CarTypeItemData;
                            CarTypeConfig carTypeConfig1 = ConfigMgr.Instance.dicCarType[repeatFrag.carId];
                            textAirborneSupplyTip.text = $"{carTypeConfig1.name.Value}{itemConfig.name.Value}";
                            carQualityImg.gameObject.SetActive(true);
                            chipImg.SetActive(true);
                            chipTxt.text =  (repeatFrag.tag+1).ToString();
                            UIExtension.SetSprite(imgAirborneSupply, carTypeConfig1.icon, $"{Convert.ToInt32(carTypeConfig1.icon[0].ToString())}CarIcon");
                            if (repeatFrag.qualityId > 1)
                            {
                                if (repeatFrag.chipList.Count == 0)
                                {
                                    UIExtension.SetSprite(carQualityImg, "quality_"+(repeatFrag.qualityId-1), "QualityIcon");
                                }
                                else
                                {
                                    UIExtension.SetSprite(carQualityImg, "quality_"+repeatFrag.qualityId, "QualityIcon");
                                }
                            }
                            else
                            {
                                UIExtension.SetSprite(carQualityImg, "quality_"+ ConfigMgr.Instance.dicQuality.First().Value.id, "QualityIcon");
                            }
                            imgAirborneSupply.rectTransform.sizeDelta=new Vector2(100f,75f);
                            imgAirborneSupply.transform.SetParent(carQualityImg.transform);
                            MeshMask mask1=carQualityImg.GetComponent<MeshMask>();
                            imgAirborneSupply.gameObject.AddComponent<MeshImage>().mask=mask1;
                            // Overwrites the name label set above with the item description
                            // formatted with its price, so this text is what stays visible.
                            textAirborneSupplyTip.text = GameFrameEntry.GetModule<LangModule>().GetFormat(itemConfig.des.key,itemConfig.price);
                            ItemChangeAnim();
                            break;
                    }

                    break;
            }
            
            



        }
        public override void Refresh()
        {
            
        }

        public void SetRewardReport()
        {
            // Reports only Diamond, Energy, NormalFrag and RepeatFrag rewards. Plane, PlaneAD_A
            // and PlaneAD_B send Supply events, and Travel sends Travel events. Every other type,
            // subtype or play function sends nothing.
            switch (itemConfig.type)
            {
                case (int)ItemType.Currency:
                    switch (itemConfig.subType)
                    {
                        case (int)CurrencyType.Gold:
                            break;
                        case (int)CurrencyType.Diamond:
                            if (PlayFuncType == PlayFunc.Plane||PlayFuncType == PlayFunc.PlaneAD_A||PlayFuncType == PlayFunc.PlaneAD_B)
                            {
                                // The event name is the prefix plus a fixed suffix for each item
                                // kind, here Day0_Supply_Get_3.
                                ReportManager.ReportEvent("Day0_Supply_Get_"+3);
                                CLog.Log($"上报:在空降补给中获得钻石{3}");
                            }
                            if (PlayFuncType == PlayFunc.Travel)
                            {
                                ReportManager.ReportEvent("Day0_Travel_Get_"+3);
                                CLog.Log($"上报:在全球旅行中获得钻石{3}");
                            }
                            break;
                        case (int)CurrencyType.Energy:
                            if (PlayFuncType == PlayFunc.Plane||PlayFuncType == PlayFunc.PlaneAD_A||PlayFuncType == PlayFunc.PlaneAD_B)
                            {
                                ReportManager.ReportEvent("Day0_Supply_Get_"+2);
                                CLog.Log($"上报:在空降补给中获得市值{2}");
                            }
                            if (PlayFuncType == PlayFunc.Travel)
                            {
                                ReportManager.ReportEvent("Day0_Travel_Get_"+2);
                                CLog.Log($"上报:在全球旅行获得市值{2}");
                            }
                            break;
                    }
                    break;
                case (int)ItemType.Car:
                    switch (itemConfig.subType)
                    {
                        case (int)CarItemType.Car:
                            break;
                        case (int)CarItemType.EBumper:
                            break;
                        case (int)CarItemType.EEngine:
                            break;
                        case (int)CarItemType.NormalFrag:
                            if (PlayFuncType == PlayFunc.Plane||PlayFuncType == PlayFunc.PlaneAD_A||PlayFuncType == PlayFunc.PlaneAD_B)
                            {
                                ReportManager.ReportEvent("Day0_Supply_Get_"+7001);
                                CLog.Log($"上报:在空降补给中获得碎片{7001}");
                            }
                            if (PlayFuncType == PlayFunc.Travel)
                            {
                                ReportManager.ReportEvent("Day0_Travel_Get_"+7001);
                                CLog.Log($"上报:在全球旅行中获得碎片{7001}");
                            }
                            break;
                        case (int)CarItemType.RepeatFrag:
                            if (PlayFuncType == PlayFunc.Plane||PlayFuncType == PlayFunc.PlaneAD_A||PlayFuncType == PlayFunc.PlaneAD_B)
                            {
                                ReportManager.ReportEvent("Day0_Supply_Get_"+8001);
                                CLog.Log($"上报:在空降补给中获得重复碎片{8001}");
                            }
                            if (PlayFuncType == PlayFunc.Travel)
                            {
                                ReportManager.ReportEvent("Day0_Travel_Get_"+8001);
                                CLog.Log($"上报:在全球旅行中获得重复碎片{8001}");
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="data"></param>
        public void SetRewardStyle(RewardStyleConfig data)
        {
            // Multiplies the scale rather than setting it, so two calls with itemScale 1.2 leave
            // the entry at 1.44 times its starting scale.
            gameObject.transform.localScale *= (float)data.itemScale;
            textAirborneSupplyTip.fontSize = data.fontSize;
            // The best-fit maximum is set to the same value, so auto-sized text cannot grow past
            // fontSize.
            textAirborneSupplyTip.resizeTextMaxSize = data.fontSize;
        }

        /// <summary>
        /// 补给展示后变换道具
        /// </summary>
        private void ItemChangeAnim()
        {
            // Timeline: a 0.6 s wait, a 1.2 s shrink of the GameObject node to zero, an instant
            // swap of the visible images, then 1.2 s of growth back to scale one, 3 seconds in
            // all.
            changeIconSequence = DOTween.Sequence();
            changeIconSequence.AppendInterval(animWaitTIme);
            // Append returns the sequence, so SetEase applies InOutBack to the whole sequence
            // rather than to this single scale tween.
            changeIconSequence.Append(GameObject.transform.DOScale(Vector3.zero,changeAnimTime)).SetEase(Ease.InOutBack);
            changeIconSequence.AppendCallback(() =>
            {
                // The swap runs while the node is at scale zero. It hides the quality frame and
                // chip count and shows the icon of item 3 in the replacement image.
                carQualityImg.gameObject.SetActive(false);
                chipImg.SetActive(false);
                UIExtension.SetSprite(imgAirborneItem, ItemsControl.I.GetItem(3).icon, "PublickIcon");
                imgAirborneItem.gameObject.SetActive(true);
            });
            changeIconSequence.Append(GameObject.transform.DOScale(Vector3.one,changeAnimTime)).SetEase(Ease.InOutBack);
        }

        public override void Dispose()
        {
            onClick = null;
            // Killing the sequence stops its callback from touching the item after disposal.
            changeIconSequence.Kill();
        }

        protected override void InitializeComponent()
        {
            GameObject = Get("GameObject");
            iconObj = this.Get<CanvasRenderer>("iconObj");
            imgAirborneSupply = this.Get<Image>("imgAirborneSupply");
            imgAirborneItem = this.Get<Image>("imgAirborneItem");
            textAirborneSupplyTip = this.Get<Text>("textAirborneSupplyTip");
            carQualityImg = this.Get<Image>("carQualityImg");
            chipImg = Get("chipImg");
            chipTxt = this.Get<Text>("chipTxt");
        }

        protected override void InitializeSkin()
        {
            
        }
    }
}
