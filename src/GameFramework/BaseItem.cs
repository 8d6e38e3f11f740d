using UnityEngine;
using Object = UnityEngine.Object;

namespace GameFramework
{
    /// <summary>
    /// A list row made from a template node: Instantiate clones and activates the template, then binds its
    /// widgets (InitializeComponent, InitializeSkin) and runs Awake.
    /// </summary>
    public class BaseItem : UIView
    {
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

        protected virtual void InitializeSkin()
        {
        }

        /// <summary>
        /// Destroys the row. Overrides that release other things leave the row to UIExtension.Dispose(list).
        /// </summary>
        public virtual void Dispose()
        {
            Object.Destroy(gameObject);
        }
    }
}
