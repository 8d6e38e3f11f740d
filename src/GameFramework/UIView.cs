using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// A screen or list row built from a view node; its widgets are found by node name.
    /// </summary>
    public abstract class UIView
    {
        public GameObject gameObject { get; protected set; }

        protected virtual void InitializeComponent()
        {
        }

        protected virtual void Awake()
        {
        }

        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Finds a node by name anywhere under the view, inactive ones included; null when absent.
        /// </summary>
        public GameObject Get(string nodeName)
        {
            Transform node = FindDeep(gameObject.transform, nodeName);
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

        private static Transform FindDeep(Transform root, string nodeName)
        {
            if (root.name == nodeName)
            {
                return root;
            }
            for (int i = 0; i < root.childCount; i++)
            {
                Transform node = FindDeep(root.GetChild(i), nodeName);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }
    }
}
