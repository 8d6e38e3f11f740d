using UnityEngine;
using Object = UnityEngine.Object;

namespace GameFramework
{
    /// <summary>
    /// A list row made from a template node: Instantiate clones and activates the template, then binds its
    /// widgets (InitializeComponent, InitializeSkin) and runs Awake.
    /// </summary>
    public class BaseItem
    {
        public GameObject gameObject { get; private set; }

        public Transform transform => gameObject.transform;

        public void Instantiate(GameObject template, Transform parent)
        {
            gameObject = Object.Instantiate(template, parent);
            gameObject.SetActive(true);
            InitializeComponent();
            InitializeSkin();
            Awake();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Object.Instantiate(original, parent);
        }

        protected virtual void InitializeComponent()
        {
        }

        protected virtual void InitializeSkin()
        {
        }

        protected virtual void Awake()
        {
        }

        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Destroys the row. Overrides that release other things leave the row to UIExtension.Dispose(list).
        /// </summary>
        public virtual void Dispose()
        {
            Object.Destroy(gameObject);
        }

        /// <summary>
        /// Finds a node by name anywhere under the row, inactive ones included; null when absent.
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

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
