/*
 * Scene-side view of the main map. On Awake it subscribes to dispatcher messages and shows or
 * hides the airport, plane and each entry object by its module's lock state. It also starts the
 * water and scene effects listed for the current map, and OnDestroy closes them and removes the
 * same listeners. Plane messages change the plane's depth or drive its Animator, and Port_Active
 * freezes the click entries. The public click methods check the freeze flag and the module tips
 * before they open a UI or send a message.
 */
namespace Proj_CarFactory
{
    using GameFramework;
    using Proj_CarFactory.Module;
    using Proj_CarFactory.Plane;
    using Proj_CarFactory.Port;
    using Proj_CarFactory.UI.MainMenu;
    using UnityEngine;
    /// <summary>
    /// 这里存放需要挂GameObject的表现层
    /// </summary>
    public class GameSceneMono : MonoBehaviour
    {
        /// <summary>
        /// Set by the Port_Active message; while it is true, every click entry below returns at
        /// once.
        /// </summary>
        private bool FreezeEntry = false;
        private Transform sceneBgTransform;
        [Tooltip("飞机模型")]
        public GameObject planeObj;
        /// <summary>
        /// Message names sent when the sell and car show entries are clicked.
        /// </summary>
        private string sellClick = "CanvasStellClick";
        private string carShowClick = "CanvasCarShowClick";
        private float targetPosZ = -9;//在品级弹窗出现时飞机的所在的z坐标
        private float originalPosZ = -2.3f;//飞机的原始z坐标
        AudioSource planeAudioSource;
        [Tooltip("机场大楼")]
        public GameObject airportObj;
        private Animator planeAnimator;
        public GameObject SellObj;
        public GameObject SellBgObj;
        public GameObject CarShowObj;
        public GameObject CarShowBgObj;
        public GameObject PortObj;
        public GameObject PortBgObj;
        public GameObject Removal;
        public GameObject RemovalBg;
        public GameObject waterPosition;

        /// <summary>
        /// Handles returned by EffectModule.Show; UnInitSceneEffects treats 0 as no effect and
        /// skips it.
        /// </summary>
        private int effect_Water_Num;
        /// <summary>
        /// Parallel to effect_Scene_Id: slot i holds the handle of the effect shown for id i.
        /// </summary>
        private int[] effect_Scene_Num;
        private int[] effect_Scene_Id;
        private int effectId;
        private void Awake()
        {
            MsgDispatcher.AddEventListener("StallLevelUpUIOpen_byPlane", StallLevelUpUIOpen_byPlane);
            MsgDispatcher.AddEventListener("StallLevelUpUIClose_byPlane", StallLevelUpUIClose_byPlane);
            MsgDispatcher.AddEventListener("Plane_FlyState", Plane_FlyState);

            MsgDispatcher.AddEventListener("Port_Active", PortState);

            MsgDispatcher.AddEventListener("Plane_Fog", Plane_Fog);

            // Each module's unlock message triggers a visibility refresh.
            MsgDispatcher.AddEventListener("Module_OpenResponse" + ModuleOpenConst.plane, OpenResponsePlane);
            MsgDispatcher.AddEventListener("Module_OpenResponse" + ModuleOpenConst.Sell, OpenResponseSell);
            MsgDispatcher.AddEventListener("Module_OpenResponse" + ModuleOpenConst.CarShow, OpenResponseCarShow);
            MsgDispatcher.AddEventListener("Module_OpenResponse" + ModuleOpenConst.Removal, OpenResponseRemoval);
            MsgDispatcher.AddEventListener("Module_OpenResponse" + ModuleOpenConst.Port, OpenResponsePort);
            // The plane may have no Animator child, and every Animator call below uses ?. so that
            // case does nothing.
            planeAnimator = planeObj?.GetComponentInChildren<Animator>();
            Camera camera = Camera.main;
            camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 3));
            // Calling each handler with null applies the lock states that already hold before any
            // unlock message arrives.
            OpenResponsePlane(null);
            OpenResponseSell(null);
            OpenResponseCarShow(null);
            OpenResponseRemoval(null);
            OpenResponsePort(null);
            // Cached once; GetPlaneAudioSource looks it up again if this is null.
            planeAudioSource = planeObj.GetComponentInChildren<AudioSource>();
            sceneBgTransform = this.gameObject.transform.Find("bg");
            // The effect ids come from the rebuild config entry for the current map id. The handle
            // array is sized to match before InitSceneEffects fills it.
            effect_Scene_Id = ConfigMgr.Instance.dicRebuild[ControlBase<Proj_CarFactory.Map.MapControl>.I.mapData.MapId].sceneEffects;
            effect_Scene_Num = new int[effect_Scene_Id.Length];
            InitSceneEffects();
        }

        private void InitSceneEffects()
        {
            // The water effect sits at the local origin of waterPosition.
            effect_Water_Num = GameFrameEntry.GetModule<EffectModule>().Show(EffectDefine.Scene_Water, Vector3.zero, waterPosition.transform);
            for (int i = 0; i < effect_Scene_Id.Length; i++)
            {
                // Each scene effect sits under the bg child at z -5, on the UIWindow sorting layer
                // with order 9.
                effect_Scene_Num[i] = GameFrameEntry.GetModule<EffectModule>().Show(effect_Scene_Id[i], new Vector3(0, 0, -5), sceneBgTransform, SortingLayer.NameToID("UIWindow"), 9);
            }
        }
        private void UnInitSceneEffects()
        {
            // Only handles other than 0 are closed.
            if (effect_Water_Num != 0)
            {
                GameFrameEntry.GetModule<EffectModule>().Close(effect_Water_Num);
            }
            for (int i = 0; i < effect_Scene_Id.Length; i++)
            {
                if (effect_Scene_Num[i] != 0)
                {
                    GameFrameEntry.GetModule<EffectModule>().Close(effect_Scene_Num[i]);
                }
            }
        }

        private void Plane_Fog(object[] arg)
        {
            // Each Plane_Fog message shows a new fog effect over the airport on the UIWindow layer
            // with order 4; its handle is not stored.
            GameFrameEntry.GetModule<EffectModule>().Show(EffectDefine.Plane_Fog, Vector3.zero, airportObj.transform, SortingLayer.NameToID("UIWindow"), 4);
        }

        private void OpenResponsePlane(object[] arg)
        {
            ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(ModuleOpenConst.plane);
            // A locked module keeps the building hidden.
            airportObj.SetActive(moduleData.state != ModuleState.Lock);
            planeObj.SetActive(moduleData.state != ModuleState.Lock);
        }
        private void OpenResponseSell(object[] arg)
        {
            ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(ModuleOpenConst.Sell);
            SellObj.SetActive(moduleData.state != ModuleState.Lock);
        }
        private void OpenResponseCarShow(object[] arg)
        {
            ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(ModuleOpenConst.CarShow);
            CarShowObj.SetActive(moduleData.state != ModuleState.Lock);
        }
        private void OpenResponseRemoval(object[] arg)
        {
            ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(ModuleOpenConst.Removal);
            Removal.SetActive(moduleData.state != ModuleState.Lock);
        }
        private void OpenResponsePort(object[] arg)
        {
            ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(ModuleOpenConst.Port);
            PortObj.SetActive(moduleData.state != ModuleState.Lock);
        }
        private void PortState(object[] Args)
        {
            // A message with no arguments leaves the freeze flag unchanged.
            if (Args == null || Args.Length == 0)
                return;

            // Args[0] must be a boxed bool: true blocks the click entries and false releases them.
            FreezeEntry = (bool)Args[0];
        }

        /// <summary>
        /// 飞机动画改变
        /// </summary>
        /// <param name="obj"></param>
        private void Plane_FlyState(params object[] obj)
        {
            // Message layout is [0] AnimatorSetType, [1] PlaneState and an optional [2] value. The
            // value is cast to float, int or bool to match the set type, so the sender must box
            // that exact type; a trigger needs no value.
            AnimatorSetType animatorSet = (AnimatorSetType)obj[0];
            PlaneState pState = (PlaneState)obj[1];
            object paramValue = obj.Length > 2 ? obj[2] : null;
            switch (animatorSet)
            {
                case AnimatorSetType.AnimaFloat:
                    // GetPlaneStateName turns the state into the Animator parameter name used by
                    // all four cases.
                    planeAnimator?.SetFloat(pState.GetPlaneStateName(), (float)paramValue);
                    break;
                case AnimatorSetType.AnimaInt:
                    planeAnimator?.SetInteger(pState.GetPlaneStateName(), (int)paramValue);
                    break;
                case AnimatorSetType.AnimaBool:
                    planeAnimator?.SetBool(pState.GetPlaneStateName(), (bool)paramValue);
                    break;
                case AnimatorSetType.AnimaTrigger:
                    planeAnimator?.SetTrigger(pState.GetPlaneStateName());
                    break;
            }
        }
        //品级升到队列出现升品弹窗时将飞机放到顶层
        private void StallLevelUpUIOpen_byPlane(params object[] obj)
        {
            // Sorting order 100 and z -9 bring the airport and plane to the front while the popup
            // shows. The close handler below restores order 3 and z -2.3.
            airportObj.GetComponent<SpriteRenderer>().sortingOrder = 100;
            Vector3 targetPos = planeObj.transform.localPosition;
            targetPos.z = targetPosZ;//放到该放的z轴上，不然会挡住摊位
            planeObj.transform.localPosition = targetPos;
        }

        //升品弹窗关闭时将飞机放回原来的层级
        private void StallLevelUpUIClose_byPlane(params object[] obj)
        {
            airportObj.GetComponent<SpriteRenderer>().sortingOrder = 3;
            Vector3 targetPos = planeObj.transform.localPosition;
            targetPos.z = originalPosZ;//放到该放的z轴上，不然会挡住摊位
            planeObj.transform.localPosition = targetPos;
        }
        /// <summary>
        /// 点击飞机事件
        /// </summary>
        public void ClickPlane()
        {
            // Clicks are ignored while the port freeze flag is set.
            if (FreezeEntry)
                return;
            // Stops when GetShowTips is true for the plane module, so the plane-click message is not sent.
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.plane))
            {
                return;
            }
            MsgDispatcher.SendMessage("Plane_Click");
        }
        /// <summary>
        /// 点击出售事件，打开出售UI
        /// </summary>
        public void OpenSell()
        {
            if (FreezeEntry)
                return;
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.Sell))
            {
                return;
            }
            // The sell message goes out before SellUI is shown; the car show entry below shows its
            // UI first and then sends its message.
            MsgDispatcher.SendMessage(sellClick);
            GameFrameEntry.GetModule<UIModule>().Show<SellUI>();
        }

        /// <summary>
        /// 点击展示，打开展示UI
        /// </summary>
        public void OpenCarShow()
        {
            if (FreezeEntry)
                return;
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.CarShow))
            {
                return;
            }
            GameFrameEntry.GetModule<UIModule>().Show<AutoShowUI>();
            MsgDispatcher.SendMessage(carShowClick);
        }

        /// <summary>
        /// 点击大扫除
        /// </summary>
        public void OpenReBuild()
        {
            if (FreezeEntry)
                return;
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.Removal))
            {
                return;
            }
            // The rebuild entry opens its UI through MapControl rather than UIModule.
            ControlBase<Proj_CarFactory.Map.MapControl>.I.ShowRebuildUI();
        }
        /// <summary>
        /// 巡游
        /// </summary>
        public void OpenPort()
        {
            if (FreezeEntry)
                return;
            if (ModuleOpenControl.GetShowTips(ModuleOpenConst.Port))
            {
                return;
            }
            // The port entry hands off to PortControl to show the port.
            ControlBase<PortControl>.I.ShowPort();
        }

        public AudioSource GetPlaneAudioSource()
        {
            // Falls back to a fresh lookup under the plane when the cached source is null, without
            // storing the result.
            if (planeAudioSource != null)
            {
                return planeAudioSource;
            }
            return planeObj.GetComponentInChildren<AudioSource>();
        }
        public void OpenPortCloseHintPoint()
        {
            // Hides each of the four entries and shows its background object in its place.
            SellObj.SetActive(false);
            SellBgObj.SetActive(true);
            CarShowObj.SetActive(false);
            CarShowBgObj.SetActive(true);
            PortObj.SetActive(false);
            PortBgObj.SetActive(true);
            Removal.SetActive(false);
            RemovalBg.SetActive(true);
        }
        public void ClosePortOpenHintPoint()
        {
            // Reverses the swap and makes all four entries active without checking their module
            // lock state.
            SellObj.SetActive(true);
            SellBgObj.SetActive(false);
            CarShowObj.SetActive(true);
            CarShowBgObj.SetActive(false);
            PortObj.SetActive(true);
            PortBgObj.SetActive(false);
            Removal.SetActive(true);
            RemovalBg.SetActive(false);
        }
        private void OnDestroy()
        {
            // Effects are closed first, and then each listener added in Awake is removed with the
            // same name and handler.
            UnInitSceneEffects();
            MsgDispatcher.RemoveEventListener("Port_Active", PortState);
            MsgDispatcher.RemoveEventListener("StallLevelUpUIOpen_byPlane", StallLevelUpUIOpen_byPlane);
            MsgDispatcher.RemoveEventListener("StallLevelUpUIClose_byPlane", StallLevelUpUIClose_byPlane);
            MsgDispatcher.RemoveEventListener("Plane_FlyState", Plane_FlyState);

            MsgDispatcher.RemoveEventListener("Plane_Fog", Plane_Fog);

            MsgDispatcher.RemoveEventListener("Module_OpenResponse" + ModuleOpenConst.plane, OpenResponsePlane);
            MsgDispatcher.RemoveEventListener("Module_OpenResponse" + ModuleOpenConst.Sell, OpenResponseSell);
            MsgDispatcher.RemoveEventListener("Module_OpenResponse" + ModuleOpenConst.CarShow, OpenResponseCarShow);
            MsgDispatcher.RemoveEventListener("Module_OpenResponse" + ModuleOpenConst.Removal, OpenResponseRemoval);
            MsgDispatcher.RemoveEventListener("Module_OpenResponse" + ModuleOpenConst.Port, OpenResponsePort);
        }
    }
}
