/*
 * Drives one stall's in-scene UI. It is built around a stall canvas object, finds its child
 * widgets by path, subscribes to two broadcast messages, and shows one of three panels (locked,
 * unselected, selected) from the stall's StallItemData state. When predecessor stalls are
 * unlocked, Refresh and RefreshMoney compare the player's gold with the map's unlock price, move
 * the stall between UnLock and UnSelected, and write the change back to StallManager. The level-up
 * panel uses a count (bat) chosen by "Stall_BatSwitch" and shows price and progress. Async helpers
 * load the car object, attach quality effects and move sorting layers for the guide.
 */
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Guide;
using Proj_CarFactory.Map;
using Proj_CarFactory.Player;
using System;
using System.Numerics;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

namespace Proj_CarFactory.Stall
{
    public class StallitemView : IStallView
    {
        /// <summary>
        /// The plain names are what SetSpriteImage loads; the "(Clone)" names are what the loaded
        /// sprite reports, so comparing against them skips reloading a sprite already shown.
        /// </summary>
        public string seat1Path = "seat1";
        public string seat1PathClone = "seat1(Clone)";
        public string seat2Path = "seat2";
        public string seat2PathClone = "seat2(Clone)";
        /// <summary>
        /// Passed as the second argument of every seat SetSpriteImage call.
        /// </summary>
        public string altus = "PublicScene";
        public GameObject gameObject;
        /// <summary>
        /// Level-up count used for price and LevelUp; -1 from the switch message is replaced by the
        /// stall's maximum.
        /// </summary>
        private int bat = 1;
        /// <summary>
        /// Last raw choice from the switch message, -1 included, so RefreshMoneyBatSwitch can
        /// recompute the maximum after money changes.
        /// </summary>
        private int batFlag = 1;
        public GameObject unLockObj;
        public GameObject unSelectedObj;
        public GameObject selectedObj;
        public GameObject LevelUpObj;
        public Text unlockCost;
        public Text unSelectCost;
        public Text selectNum;
        public Image progress;
        public Image speedUpProgress;
        public GameObject prgressBg;
        public GameObject progressLoop;
        public Canvas canvas;
        public StallItemData data;
        public GameObject stallModel;
        public GameObject carTypeObj;
        public GameObject selectIcon;
        public SpriteRenderer parentRender;
        public SpriteRenderer carRender;
        /// <summary>
        /// Rotation given to the level-up effect shown on the car.
        /// </summary>
        private Vector3 rot = new Vector3(-90f, 0.0f, 0.0f);
        /// <summary>
        /// Id returned by EffectModule.Show for the quality effect, -1 until one is shown;
        /// RefreshEffect and OnDispose close it by this id.
        /// </summary>
        public int qualityEffectObj { get { return qualityEffectId; } set { qualityEffectId = value; } }
        private int qualityEffectId = -1;
        private Vector3 effectPos = new Vector3(0.046f, 0.039f, 0f);
        private BaseEffect _effect;
        private BaseEffect effect { get { return _effect; } set { _effect = value; } }

        public Text level;
        public Text cost;
        /// <summary>
        /// Taken from mapData.stallUnLockPrice at data.id - 1, so stall ids start at 1: stall 1
        /// reads index 0.
        /// </summary>
        private BigInteger unlockMoney;
        private StallManager stallManager;
        /// <summary>
        /// True while the level-up panel is open; RefreshMoney then leaves the state panels alone,
        /// and RefreshMoneyBatSwitch does nothing while it is false.
        /// </summary>
        private bool levelOpen;
        /// <summary>
        /// Set by OnDispose so a car load that finishes later is destroyed instead of attached.
        /// </summary>
        private bool disposed;
        public StallitemView(GameObject _obj)
        {
            gameObject = _obj;
            // The object must have a parent; that parent holds the seat SpriteRenderer and
            // receives the car object.
            stallModel = gameObject.transform.parent.gameObject;
            InitView(gameObject);
        }

        private void InitComponent()
        {
            // Transform.Find returns null for a missing path, so any renamed child makes these
            // lines throw during construction.
            unLockObj = gameObject.transform.Find("unLockObj").gameObject;
            unSelectedObj = gameObject.transform.Find("unSelectedObj").gameObject;
            selectedObj = gameObject.transform.Find("selectedObj").gameObject;

            unlockCost = gameObject.transform.Find("unLockObj/unLockCost").GetComponent<Text>();
            unSelectCost = gameObject.transform.Find("unSelectedObj/unSelectCost").GetComponent<Text>();
            selectNum = gameObject.transform.Find("selectedObj/selectNum").GetComponent<Text>();
            progress = gameObject.transform.Find("selectedObj/prgressBg/progress").GetComponent<Image>();
            prgressBg = gameObject.transform.Find("selectedObj/prgressBg").gameObject;

            LevelUpObj = gameObject.transform.Find("levelUp").gameObject;
            level = gameObject.transform.Find("levelUp/bg/level").GetComponent<Text>();
            cost = gameObject.transform.Find("levelUp/bg/cost").GetComponent<Text>();
            selectIcon = gameObject.transform.Find("selectedObj/selectNum/selectIcon").gameObject;
            progressLoop = gameObject.transform.Find("selectedObj/prgressBg/progressLoop").gameObject;
            speedUpProgress = gameObject.transform.Find("levelUp/bg/SpeedUpProgress/progress").GetComponent<Image>();
            parentRender = gameObject.transform.parent.GetComponent<SpriteRenderer>();
            canvas = gameObject.GetComponent<Canvas>();

            level.SetDefultFont();
            cost.SetDefultFont();
            unlockCost.SetDefultFont();
            stallManager = DataManagerPool.Instance.GetModel<StallManager>();
        }
        public void InitView(GameObject obj)
        {
            // Both listeners stay registered until OnDispose removes them.
            MsgDispatcher.AddEventListener("Stall_BatSwitch", BatSwitch);
            MsgDispatcher.AddEventListener("Stall_ReSetStallUI", Stall_ReSetStallUI);
            InitComponent();
        }

        private void Stall_ReSetStallUI(object[] obj)
        {
            // Restores the plain progress bar and hides the loop animation.
            prgressBg.SetActive(true);
            progress.gameObject.SetActive(true);
            progressLoop.SetActive(false);
        }

        public void Refresh(StallItemData _data)
        {
            data = _data;
            unlockMoney = ControlBase<MapControl>.I.mapData.stallUnLockPrice[data.id - 1];
            // Only stalls whose predecessor is unlocked switch state by gold, e.g. price 500 and
            // gold 600 moves UnLock to UnSelected, and gold later falling to 400 moves it back.
            if (_data.preStallUnlock && _data.stallState == StallState.UnLock)
            {
                if (ControlBase<PlayerControl>.I.glods >= unlockMoney)
                {
                    _data.stallState = StallState.UnSelected;
                }
                stallManager.SetStallItemDataByData(_data);
            }
            else if (_data.preStallUnlock && _data.stallState == StallState.UnSelected)
            {
                if (ControlBase<PlayerControl>.I.glods < unlockMoney)
                {
                    _data.stallState = StallState.UnLock;
                }
                stallManager.SetStallItemDataByData(_data);
            }
            if (_data.stallState == StallState.UnLock)
            {
                // A null sprite skips the swap, and a sprite already named seat2(Clone) is not
                // reloaded.
                if (parentRender.sprite != null && !parentRender.sprite.name.Equals(seat2PathClone))
                {
                    parentRender.SetSpriteImage(seat2Path, altus);
                }
                unLockObj.SetActive(true);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(false);
                unlockCost.text = unlockMoney.BigToString();
            }
            else if (_data.stallState == StallState.UnSelected)
            {
                if (parentRender.sprite != null && !parentRender.sprite.name.Equals(seat1PathClone))
                {
                    parentRender.SetSpriteImage(seat1Path, altus);
                }
                unLockObj.SetActive(false);
                unSelectedObj.SetActive(true);
                selectedObj.SetActive(false);
                unSelectCost.text = unlockMoney.BigToString();
            }
            else if (_data.stallState == StallState.Selected)
            {
                if (parentRender.sprite != null && !parentRender.sprite.name.Equals(seat1PathClone))
                {
                    parentRender.SetSpriteImage(seat1Path, altus);
                }
                unLockObj.SetActive(false);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(true);
                // Only the Selected state loads the car and shows the accumulated money.
                CreateCarTypeModel(_data);
                AddupMoney(_data);
            }
        }
        /// <summary>
        /// Runs fire-and-forget; carTypeObj stays null until the load finishes, so a second Refresh
        /// before then can start a second load, whose car is dropped like one loaded after disposal.
        /// </summary>
        private async void CreateCarTypeModel(StallItemData _data)
        {
            // Loads only when no car is attached yet and the stall has a car type; -1 means none.
            if (carTypeObj == null && _data.carTypeId != -1)
            {
                CarTypeConfig config;
                ConfigMgr.Instance.dicCarType.TryGetValue(_data.carTypeId, out config);
                GameObject car = await LoadHelper.LoadModelPrefab("car/res1");
                // Checked again after the await, because disposal or another load may have
                // happened meanwhile.
                if (carTypeObj != null || disposed)
                {
                    UnityEngine.Object.Destroy(car);
                    return;
                }
                carTypeObj = car;
                carTypeObj.transform.SetParent(gameObject.transform.parent);
                // The car is parented beside this canvas under the stall object, at a fixed offset
                // on top of the seat.
                carTypeObj.transform.localPosition = new Vector3(0.1f, 0.18f, 0.01f);
                carTypeObj.transform.localEulerAngles = Vector3.zero;
                carRender = carTypeObj.GetComponent<SpriteRenderer>();
                // The first character of config.res, parsed as an integer, is joined with
                // "CarIcon" to form the second argument, e.g. res "2abc" gives "2CarIcon".
                carRender.SetSpriteImage(config.res, Convert.ToInt32(config.res[0].ToString()) + "CarIcon");
            }
        }
        public async void UpDateProgress(float value, double wholeValue, bool isLoop = false)
        {
            // When looping with a cycle no longer than stallManager.minT, a full bar plus loop
            // animation replaces the moving fill.
            if (wholeValue <= stallManager.minT && isLoop)
            {
                progress.fillAmount = 1;
                if (!progressLoop.activeSelf)
                {
                    progressLoop.SetActive(true);
                    progress.gameObject.SetActive(false);
                }
            }
            else
            {
                if (isLoop && progressLoop.activeSelf)
                {
                    progressLoop.SetActive(false);
                    progress.gameObject.SetActive(true);
                }
                // Fill is the elapsed share of the cycle, e.g. 3 of 12 gives 0.25.
                progress.fillAmount = value / (float)wholeValue;
            }
        }
        public void AddupMoney(StallItemData _data)
        {
            // A zero total hides the count and returns before data is updated.
            if (stallManager.GetAddUpMoneyById(_data.id) == BigInteger.Zero)
            {
                selectNum.gameObject.SetActive(false);
                return;
            }
            else
            {
                selectNum.gameObject.SetActive(true);
            }
            data = _data;
            selectNum.text = stallManager.GetAddUpMoneyById(_data.id).BigToString();
        }
        public void LevelUpOpen()
        {
            levelOpen = true;
            BatLevelUpShow();
        }

        private void BatSwitch(object[] arg)
        {
            // The switch is stored in StallManager and batFlag before -1 is turned into a count,
            // so the -1 choice survives for later refreshes.
            bat = Convert.ToInt32(arg[0]);
            stallManager.SetStallSwitch(bat);
            batFlag = bat;
            if (bat != -1)
            {
                BatLevelUpShow(bat);
            }
            else
            {
                // -1 becomes the stall's maximum level-up count from StallManager.
                bat = stallManager.GetMaxLevelUpTimes(data.id);
                BatLevelUpShow(bat);
            }
        }
        public void RefreshMoneyBatSwitch()
        {
            // Does nothing while the level-up panel is closed.
            if (levelOpen == false) return;
            bat = batFlag;
            stallManager.SetStallSwitch(batFlag);
            if (bat != -1)
            {
                BatLevelUpShow(bat);
            }
            else
            {
                bat = stallManager.GetMaxLevelUpTimes(data.id);
                BatLevelUpShow(bat);
            }
        }

        private void BatLevelUpShow(int bat = 1)
        {
            // Stalls that are not Selected price at 0, so the money check below passes for them.
            BigInteger money = 0;
            if (data.stallState == StallState.Selected)
            {
                money = stallManager.GetLevelUpPrice(data.id, bat);
            }
            bool isEnoughtMoney = ControlBase<PlayerControl>.I.CheckVirtualCurrency(VirtualCurrency.Gold, money);

            // For non-Selected stalls only the texts and progress update, and the level-up panel
            // is not shown.
            if (data.stallState != StallState.Selected)
            {
                parentRender.sortingOrder = 0;
                if (carRender != null)
                    carRender.sortingOrder = 1;
                level.text = "Lv." + data.level;
                cost.text = money.BigToString();
                speedUpProgress.fillAmount = stallManager.GetSpeedUpProgress(data.id, data.level);
                return;
            }

            // When affordable, the seat, car and canvas rise to 100, 150 and 200, in that stacking
            // order; otherwise they drop back to 0, 1 and 1.
            parentRender.sortingOrder = isEnoughtMoney ? 100 : 0;
            canvas.sortingOrder = isEnoughtMoney ? 200 : 1;
            if (carRender)
                carRender.sortingOrder = isEnoughtMoney ? 150 : 1;
            LevelUpObj.SetActive(true);
            unLockObj.SetActive(false);
            unSelectedObj.SetActive(false);
            selectedObj.SetActive(false);

            level.text = "Lv." + data.level;
            cost.text = money.BigToString();

            speedUpProgress.fillAmount = stallManager.GetSpeedUpProgress(data.id, data.level);
        }

        public void LevelUpClose()
        {
            levelOpen = false;
            parentRender.sortingOrder = 0;
            // Canvas returns to 2 here, while the unaffordable path uses 1; Refresh then shows the
            // state panel again.
            canvas.sortingOrder = 2;
            if (carRender != null)
                carRender.sortingOrder = 1;
            LevelUpObj.SetActive(false);
            Refresh(data);
        }
        public void LevelUp()
        {
            // Uses whichever count the last switch or refresh resolved, and rechecks gold before
            // leveling.
            BigInteger money = stallManager.GetLevelUpPrice(data.id, bat);
            bool isSuc = ControlBase<PlayerControl>.I.CheckVirtualCurrency(VirtualCurrency.Gold, money);
            if (isSuc)
            {
                if (carTypeObj != null)
                    GameFrameEntry.GetModule<EffectModule>().Show(EffectDefine.CarLevelUp, Vector3.zero, rot, carTypeObj.transform, SortingLayer.NameToID("UIWindow"), 151);
                stallManager.LevelUp(data.id, bat);
            }
        }
        public void RefreshLevelUpView(StallItemData _data)
        {
            data = _data;

            // Stall 1 reaching level 5 ends the "CarLvTo5" guide step.
            if (data.id == 1 && data.level >= 5)
            {
                ControlBase<GuideSystem>.I.SendGuideOverEvent("CarLvTo5");
            }
            // Redraws with the current bat, so the shown price follows the new level.
            BatLevelUpShow(bat);
        }
        public void OnDispose()
        {
            // Set before destroying, so any pending CreateCarTypeModel discards its car.
            disposed = true;
            UnityEngine.Object.Destroy(carTypeObj);
            GameFrameEntry.GetModule<EffectModule>().Close(qualityEffectObj);
            MsgDispatcher.RemoveEventListener("Stall_BatSwitch", BatSwitch);
            MsgDispatcher.RemoveEventListener("Stall_ReSetStallUI", Stall_ReSetStallUI);
        }
        /// <summary>
        /// Same gold-based state switch as Refresh, but becoming affordable also broadcasts
        /// "Module_Open", and the selected panel and car are left untouched.
        /// </summary>
        public void RefreshMoney()
        {
            unlockMoney = ControlBase<MapControl>.I.mapData.stallUnLockPrice[data.id - 1];
            if (data.preStallUnlock && data.stallState == StallState.UnLock)
            {
                if (ControlBase<PlayerControl>.I.glods >= unlockMoney)
                {
                    data.stallState = StallState.UnSelected;
                    MsgDispatcher.SendMessage("Module_Open");
                }
                stallManager.SetStallItemDataByData(data);
            }
            else if (data.preStallUnlock && data.stallState == StallState.UnSelected)
            {
                if (ControlBase<PlayerControl>.I.glods < unlockMoney)
                {
                    data.stallState = StallState.UnLock;
                }
                stallManager.SetStallItemDataByData(data);
            }
            if (data.stallState == StallState.UnLock)
            {
                // While the level-up panel is open only the cost texts change, so the panel is not
                // hidden by a money update.
                if (!levelOpen)
                {
                    // Unlike Refresh, the seat sprite only changes here for stalls whose
                    // predecessor is unlocked.
                    if (data.preStallUnlock && parentRender.sprite != null && !parentRender.sprite.name.Equals(seat2PathClone))
                    {
                        parentRender.SetSpriteImage(seat2Path, altus);
                    }
                    unLockObj.SetActive(true);
                    unSelectedObj.SetActive(false);
                }
                unlockCost.text = unlockMoney.BigToString();
            }
            else if (data.stallState == StallState.UnSelected)
            {
                if (!levelOpen)
                {
                    if (data.preStallUnlock && parentRender.sprite != null && !parentRender.sprite.name.Equals(seat1PathClone))
                    {
                        parentRender.SetSpriteImage(seat1Path, altus);
                    }
                    unLockObj.SetActive(false);
                    unSelectedObj.SetActive(true);
                }
                unSelectCost.text = unlockMoney.BigToString();
            }
            else if (data.stallState == StallState.Selected)
            {
                if (!levelOpen)
                {
                    if (data.preStallUnlock && parentRender.sprite != null && !parentRender.sprite.name.Equals(seat1PathClone))
                    {
                        parentRender.SetSpriteImage(seat1Path, altus);
                    }
                    unLockObj.SetActive(false);
                    unSelectedObj.SetActive(false);
                }
            }
        }

        public void HideSeleceIcon()
        {
            selectNum.gameObject.SetActive(false);
        }

        public void SetActiveProgress(bool active)
        {
            prgressBg.gameObject.SetActive(active);
        }

        public async void CollectMoney(StallItemData data)
        {
            // Only a positive amount counts a collection and plays the money effect and sound; a
            // zero amount does nothing.
            BigInteger num = stallManager.GetAddUpMoney(data);
            if (num > 0)
            {
                stallManager.AddCollectTimes();
                CustomEffectControl.CreateMoneyEffect(VirtualCurrency.Gold, selectIcon.transform.position, 315, 316, 1, num);
                UIAudioManager.Instance.Play(AudioCompositeType.Parallel, 2006);
            }
        }
        public async Task Await()
        {
            // Waits until the effect fetched in RefreshEffect has its game object.
            await new WaitUntil(() => effect.gameObject != null);
        }
        public async void RefreshEffect()
        {
            CarTypeItemData carTypeData = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDataById(data.id, data.carTypeId);
            // The previous effect is closed first, so a stall carries at most one quality effect.
            GameFrameEntry.GetModule<EffectModule>().Close(qualityEffectObj);
            effect = null;
            // No effect is shown when the car type is unknown or its quality is -1 or 1.
            if (carTypeData != null && carTypeData.qualityId != -1 && carTypeData.qualityId != 1)
            {
                qualityEffectObj = GameFrameEntry.GetModule<EffectModule>().Show(EffectDefine.StallCarQualityBaseId + carTypeData.qualityId, effectPos, gameObject.transform.parent, SortingLayer.NameToID("UIWindow"));
                effect = GameFrameEntry.GetModule<EffectModule>().Get(qualityEffectObj);
                await Await();
                // Qualities of 6 and above also have a child named "lizi2" whose renderer needs
                // the same order.
                if (carTypeData.qualityId >= 6)
                {
                    effect.gameObject.transform.Find("lizi2").GetComponent<Renderer>().sortingOrder = 2;
                }
                effect.gameObject.transform.Find("lizi").GetComponent<Renderer>().sortingOrder = 2;

            }
        }

        public async Task AwaitCarRender()
        {
            // Finishes when the stall has no car type or once the asynchronously loaded car
            // renderer exists.
            await new WaitUntil(() => data.carTypeId == -1 || carRender != null);
        }

        public async void ShowGuide(bool show)
        {

            // Guide on moves the seat, car and canvas to "Top" and the stall to z 36; guide off
            // returns them to "UIWindow" at z 43.8.
            if (show)
            {
                if (parentRender != null)
                {
                    this.parentRender.sortingLayerName = "Top";
                }
                // Waiting here lets a car that is still loading be moved to the same layer as its
                // seat.
                await AwaitCarRender();
                if (carRender != null)
                    carRender.sortingLayerName = "Top";
                if (canvas != null)
                    canvas.sortingLayerName = "Top";
                gameObject.transform.parent.localPosition = new Vector3(gameObject.transform.parent.localPosition.x, gameObject.transform.parent.localPosition.y, 36);
            }
            else
            {
                if (parentRender != null)
                {
                    this.parentRender.sortingLayerName = "UIWindow";
                }
                await AwaitCarRender();
                if (carRender != null)
                    carRender.sortingLayerName = "UIWindow";
                if (canvas != null)
                    canvas.sortingLayerName = "UIWindow";
                gameObject.transform.parent.localPosition = new Vector3(gameObject.transform.parent.localPosition.x, gameObject.transform.parent.localPosition.y, 43.8f);
            }
        }
    }
}
