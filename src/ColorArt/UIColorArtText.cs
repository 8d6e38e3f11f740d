/*
 * Unity component that recolours the Text on its own GameObject from a colour key, either one
 * passed in or the default set in the inspector.
 */
using GameFramework;
using Object = UnityEngine.Object;
using UnityEngine;
using Proj_CarFactory.ColorArt;
using UnityEngine.UI;

namespace Proj_CarFactory.ColorArt
{
    public class UIColorArtText : MonoBehaviour
    {
        public string defaultColorkey;

        public void SetTextColorByKey(string key)
        {
            SetColor(key);
        }

        public 	void SetDefaultColor()
        {
            SetColor(defaultColorkey);
        }
        /// <summary>
        /// A null or empty key does nothing, and so does a GameObject without a Text component.
        /// </summary>
        void SetColor(string key)
        {
            if(string.IsNullOrEmpty(key))
            {
                return;
            }

            if (this.gameObject.GetComponent<Text>())
            {
                this.gameObject.GetComponent<Text>().color = ColorArtControl.GetColor(key);
            }
        }
    }
}
