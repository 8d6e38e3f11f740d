/*
 * Owns the plane's state machine and the scene data that its states read. OnInit fetches
 * PlaneManager, rolls its wait time, and subscribes to the Rebuild event and the plane module-open
 * event. On Rebuild, InitModel finds the plane object in the scene, copies the waypoint positions
 * and speeds from MovePath, and removes any existing "plane" FSM; CreateFsm then builds a new FSM
 * that starts in PlaneReadyState. When the module-open response reports the plane as locked, the
 * FSM is destroyed and the plane is parked at a fixed pose; otherwise CreateFsm runs. The states
 * reach Plane, collider, paths, speeds and planeMgr through this object, which is their IPlane
 * owner.
 */
using System;
using GameFramework;
using GameFramework.Fsm;
using Proj_CarFactory.Items;
using Proj_CarFactory.Map;
using Proj_CarFactory.Module;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;

namespace Proj_CarFactory.Plane
{
    public class PlaneControl : ControlBase<PlaneControl>, IControl, IPlane
    {
        private System.Action GetRewardAfterAd;
        private RewardItemData rewardItemData;
        
        /// <summary>
        /// The getter always returns true, and any assignment is discarded.
        /// </summary>
        public bool ActiveUpdate { get { return true; } set { } }
        public GameObject Plane { get; set; }
        public BoxCollider collider { get; set; }
        public PlaneManager planeMgr { get; set; }
        public Vector3[] moveInPath { get; set; }
        public Vector3[] moveOutPath { get; set; }
        public int startIndex { get; set; }
        public float inSpeed { get; set; }
        public float outSpeed { get; set; }

        private IFsmManager m_FsmManager;
        private IFsm<IPlane> m_Fsm;
        private bool wait = true;

        /// <summary>
        /// Removes the same two listeners that OnInit adds, using the same handler references, so
        /// the two methods must be changed together.
        /// </summary>
        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("Rebuild", InitData);
            MsgDispatcher.RemoveEventListener($"Module_OpenResponse{ModuleOpenConst.plane}", Module_OpenResponse);
        }

        public void OnInit()
        {
            // SetT gives T a value before the first Ready state runs; PlaneReadyState.OnEnter
            // rolls it again on every cycle.
            planeMgr = DataManagerPool.Instance.GetModel<PlaneManager>();
            planeMgr.SetT();
            MsgDispatcher.AddEventListener("Rebuild", InitData);
            MsgDispatcher.AddEventListener($"Module_OpenResponse{ModuleOpenConst.plane}", Module_OpenResponse);
        }

        private void Module_OpenResponse(object[] arg)
        {
            var planeState = ModuleOpenControl.I.GetModuleData(ModuleOpenConst.plane).state;
            if (planeState == ModuleState.Lock)
            {
                // m_FsmManager is set only after CreateFsm gets past its lock check, so it is
                // still null if no FSM has ever been built.
                if (m_FsmManager != null)
                {
                    if (m_FsmManager.HasFsm<IPlane>("plane"))
                    {
                        m_FsmManager.DestroyFsm<IPlane>("plane");
                    }
                }
                // Parks the plane at the same position that PlaneReadyState uses, but with a
                // different rotation.
                Plane.transform.localPosition = new Vector3(5.07f, -3.98f, 0);
                Plane.transform.localEulerAngles = new Vector3(15.975f, -150.1f, 23.426f);
            }
            else
            {
                CreateFsm();
            }
        }

        /// <summary>
        /// Rebuild handler. InitModel must run first so that the states find the plane object, its
        /// paths and its speeds already filled in when the FSM starts.
        /// </summary>
        public void InitData(object[] arg)
        {
            InitModel();
            CreateFsm();
        }

        private void InitModel()
        {
            Plane = GameObject.Find("GameScene").GetComponentInChildren<GameSceneMono>().gameObject.transform.Find("Plane/fj_1").gameObject;
            collider = Plane.GetComponent<BoxCollider>();
            var path = GameObject.Find("GameScene").GetComponentInChildren<GameSceneMono>().gameObject.transform.Find("Plane").GetComponent<MovePath>();
            var moveInTransforms = path.moveInPath;
            var moveOutTransforms = path.moveOutPath;
            startIndex = path.startFog;
            // The waypoints are copied once as local positions, so later moves of the waypoint
            // transforms are not picked up until the next Rebuild.
            moveInPath = new Vector3[moveInTransforms.Length];
            moveOutPath = new Vector3[moveOutTransforms.Length];
            inSpeed = path.inSpeed;
            outSpeed = path.outSpeed;
            for (int i = 0; i < moveInTransforms.Length; i++)
            {
                moveInPath[i] = moveInTransforms[i].localPosition;
            }
            for (int i = 0; i < moveOutTransforms.Length; i++)
            {
                moveOutPath[i] = moveOutTransforms[i].localPosition;
            }
            // Drops the old machine so that CreateFsm can register a new one under the same name,
            // "plane".
            if (m_FsmManager != null)
            {
                if (m_FsmManager.HasFsm<IPlane>("plane"))
                {
                    m_FsmManager.DestroyFsm<IPlane>("plane");
                }
            }
        }

        private void CreateFsm()
        {
            // While the module is locked no FSM is built, and the plane stays still until a
            // module-open response reports it as unlocked.
            var planeState = ModuleOpenControl.I.GetModuleData(ModuleOpenConst.plane).state;
            if (planeState == ModuleState.Lock)
            {
                return;
            }
            m_FsmManager = GameFrameEntry.GetModule<FsmManager>();
            // These are the only four states, and they form the cycle Ready, MoveIn, Idle, MoveOut
            // and back to Ready.
            FsmState<IPlane>[] states = new FsmState<IPlane>[]
            {
                new PlaneReadyState(), new PlaneMoveInState(), new PlaneIdleState(), new PlaneMoveOutState()
            };
            m_Fsm = m_FsmManager.CreateFsm("plane", this, states);
            m_Fsm.Start<PlaneReadyState>();
        }

        /// <summary>
        /// This method is empty, so all per-frame work happens in the state classes.
        /// </summary>
        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }
    }
}
