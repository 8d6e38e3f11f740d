using System;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameFramework
{
    /// <summary>
    /// A screen opened by UIModule.Show. Its view is the prefab "UI/" + class name, and its widgets are
    /// found by node name.
    /// </summary>
    public class BaseUI
    {
        private const float AnimTime = 0.2f;

        private readonly TaskCompletionSource<bool> opened = new TaskCompletionSource<bool>();

        /// <summary>
        /// The arguments given to Show.
        /// </summary>
        protected internal object[] _args = new object[0];

        public EUINode UINode { get; protected set; }

        public EUIAnim OpenAnim { get; protected set; }

        public EUIAnim CloseAnim { get; protected set; }

        public GameObject gameObject { get; private set; }

        public RectTransform rectTransform => (RectTransform)gameObject.transform;

        private bool awake;

        /// <summary>
        /// Ends once Awake and Refresh have run and "OpenUI" has been sent.
        /// </summary>
        public Task Await()
        {
            return opened.Task;
        }

        protected virtual void InitializeComponent()
        {
        }

        protected virtual void Awake()
        {
        }

        public virtual void Refresh()
        {
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Finds a node by name anywhere under the screen, inactive ones included; null when absent.
        /// </summary>
        public GameObject Get(string nodeName)
        {
            Transform node = UIUtils.FindDeep(gameObject.transform, nodeName);
            return node == null ? null : node.gameObject;
        }

        public T Get<T>(string nodeName) where T : Component
        {
            GameObject node = Get(nodeName);
            return node == null ? null : node.GetComponent<T>();
        }

        /// <summary>
        /// Argument index of Show, or default when it was not given. Numbers convert between types.
        /// </summary>
        protected T GetArg<T>(int index = 0)
        {
            if (index >= _args.Length || _args[index] == null)
            {
                return default;
            }
            object arg = _args[index];
            if (arg is T value)
            {
                return value;
            }
            return (T)Convert.ChangeType(arg, typeof(T));
        }

        protected void CloseSelf()
        {
            GameFrameEntry.GetModule<UIModule>().Close(this);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        protected static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }

        internal void Load(GameObject view, object[] args)
        {
            gameObject = view;
            _args = args ?? new object[0];
            InitializeComponent();
        }

        internal void Open()
        {
            if (OpenAnim == EUIAnim.ScaleIn)
            {
                gameObject.transform.localScale = Vector3.zero;
                gameObject.transform.DOScale(1f, AnimTime);
            }
            Awake();
            awake = true;
            Refresh();
        }

        internal void SetOpened()
        {
            opened.TrySetResult(true);
        }

        /// <summary>
        /// Disposes an opened screen and destroys its view, after the scale-out animation if it has one.
        /// </summary>
        internal void Close()
        {
            if (awake)
            {
                Dispose();
            }
            opened.TrySetResult(false);
            GameObject view = gameObject;
            if (CloseAnim == EUIAnim.ScaleOut)
            {
                view.transform.DOScale(0f, AnimTime).OnComplete(() => Object.Destroy(view));
            }
            else
            {
                Object.Destroy(view);
            }
        }
    }
}
