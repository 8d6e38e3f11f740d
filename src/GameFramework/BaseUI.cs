using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameFramework
{
    /// <summary>
    /// A screen opened by UIModule.Show. Its view is the prefab "UI/" + class name.
    /// </summary>
    public class BaseUI : UIView
    {
        private const float AnimTime = 0.2f;

        private readonly TaskCompletionSource<bool> opened = new TaskCompletionSource<bool>();

        /// <summary>
        /// The arguments given to Show.
        /// </summary>
        protected internal object[] _args;

        public EUINode UINode { get; protected set; }

        public EUIAnim OpenAnim { get; protected set; }

        public EUIAnim CloseAnim { get; protected set; }

        public RectTransform rectTransform => (RectTransform)gameObject.transform;

        private bool awake;

        /// <summary>
        /// Ends once Awake and Refresh have run and "OpenUI" has been sent.
        /// </summary>
        public Task Await()
        {
            return opened.Task;
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Argument index of Show.
        /// </summary>
        protected T GetArg<T>(int index = 0)
        {
            return (T)_args[index];
        }

        protected void CloseSelf()
        {
            GameFrameEntry.GetModule<UIModule>().Close(this);
        }

        protected static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }

        internal void Load(GameObject view, object[] args)
        {
            gameObject = view;
            _args = args;
            InitializeComponent();
        }

        internal void Open()
        {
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
