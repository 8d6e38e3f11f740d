/*
 * Boots the mini game and drives it each frame. Awake initialises the SDK, keeps the object across
 * scene loads, loads saved user data and fetches the framework modules in a fixed order. Start
 * then awaits framework initialisation, shows the loading UI and awaits the config tables. It
 * feeds those tables to the language, audio and effect modules, registers and initialises the
 * logic controllers, and starts the preload procedure. Update forwards frame time to the framework
 * only between that point and exit. ExitGame, triggered by the "ExitGame" event, tears the game
 * down and saves, while focus loss and quitting also save.
 */
using DBTSDK;
using GameFramework;
using GameFramework.Fsm;
using GameFramework.Procedure;
using Proj_CarFactory.Box;
using Proj_CarFactory.Buff;
using Proj_CarFactory.CarShow;
using Proj_CarFactory.CarType;
using Proj_CarFactory.GameStatistics;
using Proj_CarFactory.Map;
using Proj_CarFactory.Module;
using Proj_CarFactory.Player;
using Proj_CarFactory.Procedure;
using Proj_CarFactory.Research;
using Proj_CarFactory.Stall;
using Proj_CarFactory.UI.MainMenu;
using Proj_CarFactory.UI.TipUI;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Proj_CarFactory
{
    public class MineGameMain : MonoBehaviour
    {
        /// <summary>
        /// 小游戏名字
        /// </summary>
        public string AppName;
        /// <summary>
        /// 是否初始化完成
        /// </summary>
        private bool IsInitialize = false;

        /// <summary>
        /// 进入购物小游戏
        /// </summary>
        public static bool EnterGame = false;

        /// <summary>
        /// 是否正在退出
        /// </summary>
        private bool IsDestory = false;


        /// <summary>
        /// 添加流程
        /// </summary>
        /// <param name="procedureBases"></param>
        private void AddRegisterProcedure(ref List<ProcedureBase> procedureBases)
        {



        }

        /// <summary>
        /// 设置大数据的能力
        /// </summary>
        private void SetBigNumSymbol()
        {
            // This reads ConfigMgr, so it is valid only after ConfigMgr.Instance.Initialize has
            // completed in Start.
            GameFramework.BigNumExtension.SetBigNumSymbol(ConfigMgr.Instance.bigNumber);
        }




        /// <summary>
        /// 打开显示加载界面
        /// </summary>
        private async Task OpenLoadingUI()
        {
            // The show operation is awaited, so Start does not continue to the SDK and config
            // steps until the loading UI has been shown.
            await GameFrameEntry.GetModule<UIModule>().Show<LoadingUI>().Await();

        }

        /// <summary>
        /// 游戏的init逻辑
        /// </summary>
        private void MnieGameProjectSetting()
        {
            //屏蔽Debug.Log;
            if (GlobalData.IsReleaseVersion)
            {
                // When GlobalData marks a release build, this turns off Unity logging, including
                // the Debug.Log calls made later in this class.
                UnityEngine.Debug.unityLogger.logEnabled = false;
            }

            //不支持多点触屏
            Input.multiTouchEnabled = false;
        }


        /// <summary>
        /// 注册逻辑控制器
        /// </summary>
        private void RegisterLogicCtr()
        {
            Application.targetFrameRate = 60; // 目标帧数为60


            //先实例一下
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(ModuleOpenControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(TipControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(BuffControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(PlayerControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(ResearchControl.I);

            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(StallGroup.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(CarTypeControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(MapControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Plane.PlaneControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Port.PortControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Sell.SellControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Travel.TravelControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(CarShowControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(BoxControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Proj_CarFactory.ItemsControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(GameStatisticsControl.I);

            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(PlayFuncControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(OfflineControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Proj_CarFactory.HintPoint.HitPointControl.I);
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Proj_CarFactory.TaskSystem.TaskSystemControl.I);
            // The controllers are only registered here; MineGameLogicModule.InitCtrl is called
            // separately in Start, after SetBigNumSymbol.
            GameFrameEntry.GetModule<MineGameLogicModule>().RegisterLogicCtr(Proj_CarFactory.Guide.GuideSystem.I);
        }


        /// <summary>
        /// Awake runs before Start, so the modules fetched here exist by the time Start awaits
        /// GameFrameEntry.Initialize.
        /// </summary>
        private void Awake()
        {
            {
                //先初始化SDK
                DBTSDKManager.InitSDK();
            }
            Application.targetFrameRate = 60; // 目标帧数为60

            //初始化小游戏配置
            AppSetting.MineGameName = AppName;
            CLog.Log("进入到小游戏场景:" + AppSetting.MineGameName);
            //设置游戏不被销毁
            DontDestroyOnLoad(this);
            // User data is loaded before the modules are fetched. The same store is saved by
            // ExitGame, on focus loss and in OnApplicationQuit.
            UserDataPrefs.OnInit();

            RegisterModule();

        }
        /// <summary>
        /// 注册模块
        /// </summary>
        private void RegisterModule()
        {
            //顺序如果排序错误可能会导致某些模块没有及时初始化，(目前是按照模块拍顺序注册的)

            GameFrameEntry.GetModule<VersionMondule>();
            GameFrameEntry.GetModule<AssetbundleModule>();
            GameFrameEntry.GetModule<UIModule>();
            GameFrameEntry.GetModule<TimeModule>();
            GameFrameEntry.GetModule<LangModule>();
            GameFrameEntry.GetModule<EffectModule>();
            GameFrameEntry.GetModule<FsmManager>();//状态机
            GameFrameEntry.GetModule<ProcedureManager>();
            GameFrameEntry.GetModule<MineGameLogicModule>();
            GameFrameEntry.GetModule<GameFramework.ObjectPool.ObjectPoolManager>();

            CLog.Log("模块注册完成");

        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private async void Start()
        {
            // Initialize is awaited before GameFrameEntry.Start, so every module has finished
            // initialising before any is started.
            await GameFrameEntry.Initialize();
            GameFrameEntry.Start();
            // Execution resumes at the end of the current frame before the setup below runs.
            await new WaitForEndOfFrame();
            CLog.Log("模块Initialize完成");

            //设置层之间的碰撞矩阵
            SetLayerCollisionMatrix();

            // SetLayerCollisionMatrix is async void and is not awaited, so the loading UI is shown
            // while the matrix file may still be loading.
            await OpenLoadingUI();

            DBTSDK.SDKToolManager.Instance.U3DGameStart();



            //游戏的设置数据
            MnieGameProjectSetting();

            // SetLangData, SetAutioData, SetEffectData and SetBigNumSymbol all read
            // ConfigMgr.Instance, so they must stay after this await.
            await ConfigMgr.Instance.Initialize();
            //按照模块注册流程
            RegisterProcedure();
            //寻找需要的资产
            GamePath.Instance.FindMineGamePath();

            //设置语言表格
            SetLangData();
            //设置音频
            SetAutioData();
            //设置特效
            SetEffectData();


            //先创建控制器
            RegisterLogicCtr();

            SetBigNumSymbol();

            // This is called only after every controller has been registered and the big-number
            // symbols have been set.
            GameFrameEntry.GetModule<MineGameLogicModule>().InitCtrl();


            Debug.Log(UpdateManager.Instance);


            //正式进入初始化
            IsInitialize = true;

            // IsInitialize is set first, so from the next Update onward the framework is driven
            // while the preload procedure runs.
            StartGame();
        }

        private async void SetLayerCollisionMatrix()
        {
            // First resets all layer pairs to colliding. i runs from 0 to 31 and j from 31 down to
            // i, so each unordered pair, including a layer with itself, is set once, for 528
            // calls.
            for (int i = 0; i < 32; i++)
            {
                for (int j = 31; j >= i; j--)
                {
                    UnityEngine.Physics.IgnoreLayerCollision(i, j, false);
                }
            }

            // The text asset is awaited, so the reset above has already run when the file's ignore
            // rules are applied.
            TextAsset textAsset = await LoadHelper.LoadAsset<TextAsset>("data/LayerCollisionMatrix.bytes");

            // Entries are separated by '_' and each has the form "a,b". For example, "8,9_10,11"
            // makes layers 8 and 9 ignore each other, then layers 10 and 11.
            string[] set = textAsset.text.Split('_');
            for (int i = 0; i < set.Length; i++)
            {
                string s = set[i];
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                string[] ints = s.Split(',');
                // Entries with fewer than two fields are skipped, and any fields after the second
                // are ignored.
                if (ints.Length < 2)
                {
                    continue;
                }

                int a, b;

                // The TryParse result is not checked, so a field that fails to parse gives 0 and
                // the pair uses layer 0.
                int.TryParse(ints[0], out a);
                int.TryParse(ints[1], out b);
                UnityEngine.Physics.IgnoreLayerCollision(a, b, true);
            }
        }



        /// <summary>
        /// 设置语言表格
        /// </summary>
        private void SetLangData()
        {
            // Each config row is copied into a LangData keyed by id; Dictionary.Add throws if two
            // rows share an id.
            Dictionary<string, LangData> dic = new Dictionary<string, LangData>();
            foreach (var item in ConfigMgr.Instance.dicLanguage.Values)
            {
                LangData temp = new LangData();
                temp.id = item.id;
                temp.zh_cn = item.zh_cn;
                temp.zh_tw = item.zh_tw;
                temp.en = item.en;
                temp.ja = item.ja;
                temp.ko = item.ko;
                dic.Add(temp.id, temp);
            }
            GameFrameEntry.GetModule<LangModule>().SetLangData(dic);
        }

        private void SetAutioData()
        {
            List<AudioData> list = new List<AudioData>();
            foreach (var audio in ConfigMgr.Instance.dicAudio.Values)
            {
                AudioData data = new AudioData();
                data.id = audio.id;
                // The config's VoiceType number is cast directly to the enum, so its values must
                // line up with the enum's.
                data.VoiceType = (VoiceType)audio.VoiceType;
                data.Atype = audio.Atype;
                data.Ptype = audio.Ptype;
                data.StartTime = audio.StartTime;
                data.EndTime = audio.EndTime;
                //100=> 1
                data.Vol = (float)audio.Vol / 100;
                data.ResPath = audio.ResPath;
                list.Add(data);
            }

            AudioManager.Instance.InitAudioManager(list);
        }

        private void SetEffectData()
        {
            // This is the same copy as in SetLangData but keyed by an int id, and a duplicate id
            // throws on Add.
            Dictionary<int, EffectData> dic = new Dictionary<int, EffectData>();
            foreach (var item in ConfigMgr.Instance.dicEffect.Values)
            {
                EffectData temp = new EffectData();
                temp.id = item.id;
                temp.type = item.type;
                temp.res = item.res;
                temp.duration = item.duration;
                dic.Add(temp.id, temp);
            }

            GameFrameEntry.GetModule<EffectModule>().SetEffectData(dic);
        }

        /// <summary>
        /// 注册流程
        /// </summary>
        private void RegisterProcedure()
        {
            // The three base procedures are added first, then AddRegisterProcedure may extend the
            // list before it is registered as an array.
            List<ProcedureBase> procedureBases = new List<ProcedureBase>();
            //游戏的启动流程
            procedureBases.Add(new ProcedurePreLoad());
            procedureBases.Add(new ProcedureStarGame());
            procedureBases.Add(new ProcedureExitGame());
            // The list is passed by ref so the hook could replace it, but the hook's body is
            // empty.
            AddRegisterProcedure(ref procedureBases);

            GameFrameEntry.GetModule<ProcedureManager>().Register(procedureBases.ToArray());
        }

        /// <summary>
        /// 开始游戏流程
        /// </summary>
        private void StartGame()
        {
            CLog.Log("开始游戏");

            // The new-day check runs before the preload procedure is started below.
            GlobalData.CheckNewDay();

            DBTSDK.ReportManager.Instance.StartMineGame();

            //监听退出事件
            MsgDispatcher.AddEventListener("ExitGame", this.ExitGame);

            //开始流程
            //游戏加载流程
            GameFrameEntry.GetModule<ProcedureManager>().StartProcedure<ProcedurePreLoad>();


        }

        /// <summary>
        /// 退出游戏,是被平台主动干掉的
        /// </summary>
        /// <param name="Args"></param>
        private void ExitGame(params object[] Args)
        {
            UnityEngine.Debug.Log("客户端逻辑退出完成，开始释放资源");

            //释放声音管理,暂停所有声音播放
            AudioManager.Instance.Destroy();
            //停止更新
            IsDestory = true;
            //移除游戏挂接节点
            Destroy(this.gameObject);
            Destroy(UpdateManager.Instance.gameObject);

            //保存本地数据
            UserDataPrefs.OnSave();


            //消息监听下清空
            MsgDispatcher.ClearEvent();
            // Clearing EnterGame makes OnApplicationFocus return early from this point on.
            EnterGame = false;
        }

        /// <summary>
        /// 每帧驱动框架更新
        /// </summary>
        private void Update()
        {
            // Once ExitGame sets IsDestory, the framework is no longer updated, even though
            // Destroy only takes effect at the end of the frame.
            if (IsDestory)
            {
                return;
            }
            if (!IsInitialize)
            {
                return;
            }

            // Both scaled and unscaled delta time are passed, so framework code can follow either
            // one.
            GameFrameEntry.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        /// <summary>
        /// 判断暂停的事件
        /// </summary>
        /// <param name="focus"></param>
        private void OnApplicationFocus(bool focus)
        {
            Debug.Log("OnApplicationFocus：" + focus);
            // Focus changes before the game is entered, or after ExitGame, are only logged.
            if (!EnterGame)
            {
                return;
            }

            // While IsLookVideo is set no pause event is sent, but the save below still runs on
            // focus loss.
            if (!GlobalData.IsLookVideo)
            {
                MsgDispatcher.SendMessage(GlobalEventType.GamePause, !focus);
            }



            if (focus == false)//手机回到后台时存储数据，因为开启广告后也会进入后台
            {
                UserDataPrefs.OnSave();
                GameFramework.DataManagerPool.Instance.SaveData();
                Debug.Log("数据存储完成");
            }

        }

        private void OnApplicationQuit()
        {
            // Both stores are saved on quit, as on focus loss, but with no EnterGame check.
            UserDataPrefs.OnSave();
            GameFramework.DataManagerPool.Instance.SaveData();
        }


    }


}
