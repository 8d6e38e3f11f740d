using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameFramework
{
    /// <summary>
    /// Opens and closes screens, one per class. The UI root is the prefab "UI/UIRoot", made on first use; its
    /// "UICanvas" holds a node per EUINode name, and each screen goes under the node its UINode names.
    /// </summary>
    public class UIModule : GameModuleBase
    {
        private readonly Dictionary<string, BaseUI> uis = new Dictionary<string, BaseUI>();
        private RectTransform uiRoot;
        private Camera uiCamera;
        private Runner runner;

        /// <summary>
        /// The canvas that holds the EUINode nodes.
        /// </summary>
        public RectTransform UIRoot
        {
            get
            {
                CheckRoot();
                return uiRoot;
            }
        }

        public Camera UICamera
        {
            get
            {
                CheckRoot();
                return uiCamera;
            }
        }

        /// <summary>
        /// Returns the open screen of this class, or a new one. The view is built and bound at once, so the
        /// caller can still pass data (e.g. SetData) before Awake, Refresh and "OpenUI" follow on the next frame;
        /// Await() ends after them.
        /// </summary>
        public T Show<T>(params object[] args) where T : BaseUI, new()
        {
            CheckRoot();
            if (uis.TryGetValue(typeof(T).Name, out BaseUI open))
            {
                return (T)open;
            }
            T ui = new T();
            GameObject view = Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), uiRoot.Find(ui.UINode.ToString()));
            uis.Add(typeof(T).Name, ui);
            ui.Load(view, args);
            runner.StartCoroutine(Open(ui));
            return ui;
        }

        public T GetUI<T>() where T : BaseUI
        {
            return GetUI(typeof(T).Name) as T;
        }

        public BaseUI GetUI(string uiName)
        {
            uis.TryGetValue(uiName, out BaseUI ui);
            return ui;
        }

        public void Close<T>() where T : BaseUI
        {
            Close(GetUI<T>());
        }

        /// <summary>
        /// Open screens on the UIWindow node.
        /// </summary>
        public int GetWindowNum()
        {
            int num = 0;
            foreach (BaseUI ui in uis.Values)
            {
                if (ui.UINode == EUINode.UIWindow)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Sends "CloseUI" (with the screen) if it had opened, then disposes and destroys it.
        /// A screen that is no longer the open one of its class is ignored.
        /// </summary>
        internal void Close(BaseUI ui)
        {
            if (ui == null || GetUI(ui.GetType().Name) != ui)
            {
                return;
            }
            uis.Remove(ui.GetType().Name);
            if (ui.Await().IsCompleted)
            {
                MsgDispatcher.SendMessage("CloseUI", ui);
            }
            ui.Close();
        }

        private IEnumerator Open(BaseUI ui)
        {
            yield return null;
            if (GetUI(ui.GetType().Name) != ui)
            {
                yield break;
            }
            ui.Open();
            MsgDispatcher.SendMessage("OpenUI", ui);
            ui.SetOpened();
        }

        /// <summary>
        /// Makes the UI root on first use.
        /// </summary>
        private void CheckRoot()
        {
            if (uiRoot)
            {
                return;
            }
            GameObject root = Object.Instantiate(Resources.Load<GameObject>("UI/UIRoot"), (Transform)null);
            uiRoot = (RectTransform)root.transform.Find("UICanvas");
            uiCamera = root.GetComponentInChildren<Camera>();
            runner = root.AddComponent<Runner>();
        }

        /// <summary>
        /// Runs the open coroutines.
        /// </summary>
        private class Runner : MonoBehaviour
        {
        }
    }
}
