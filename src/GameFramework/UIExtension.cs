using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GameFramework
{
    /// <summary>
    /// Widget helpers. Sprites come from Resources as "atlas/sprite"; gray is shown by tinting images gray.
    /// </summary>
    public static class UIExtension
    {
        public static void AddClick(this Button btn, Action onClick)
        {
            btn.onClick.AddListener(() => onClick());
        }

        /// <summary>
        /// Fires when the toggle turns on.
        /// </summary>
        public static void AddClick(this Toggle toggle, Action onClick)
        {
            toggle.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    onClick();
                }
            });
        }

        /// <summary>
        /// Clicks on the object through its Button, which is added when missing.
        /// </summary>
        public static void AddClick(this GameObject obj, Action onClick)
        {
            Button btn = obj.GetComponent<Button>();
            if (!btn)
            {
                btn = obj.AddComponent<Button>();
            }
            btn.AddClick(onClick);
        }

        /// <summary>
        /// Fires on every change, with the new state and the toggle.
        /// </summary>
        public static void AddChange(this Toggle toggle, UnityAction<bool, Toggle> onChange)
        {
            toggle.onValueChanged.AddListener(isOn => onChange(isOn, toggle));
        }

        /// <summary>
        /// Disposes every item and destroys its row.
        /// </summary>
        public static void Dispose<T>(this List<T> items) where T : BaseItem
        {
            foreach (T item in items)
            {
                item.Dispose();
                Object.Destroy(item.gameObject);
            }
        }

        public static void SetSprite(this Image img, string spriteName, string atlasName, bool setNativeSize = true)
        {
            img.sprite = Resources.Load<Sprite>(atlasName + "/" + spriteName);
        }

        public static void SetSpriteImage(this SpriteRenderer renderer, string spriteName, string atlasName)
        {
            renderer.sprite = Resources.Load<Sprite>(atlasName + "/" + spriteName);
        }

        public static void SetTexturesSprite(this Image img, string textureName, bool setNativeSize)
        {
            img.sprite = Resources.Load<Sprite>(textureName);
        }

        /// <summary>
        /// Fonts are not modelled, so the text keeps its look.
        /// </summary>
        public static void SetDefultFont(this Text text)
        {
        }

        public static void SetGray(this Image img, bool gray)
        {
            img.color = gray ? Color.gray : Color.white;
        }

        public static void SetGrayByUIMark(this Image img, bool gray)
        {
            img.SetGray(gray);
        }

        public static void SetGray(this Button btn, bool gray)
        {
            btn.gameObject.SetGray(gray);
        }

        /// <summary>
        /// Grays every active Image on and under the object.
        /// </summary>
        public static void SetGray(this GameObject obj, bool gray)
        {
            foreach (Image img in obj.GetComponentsInChildren<Image>())
            {
                img.SetGray(gray);
            }
        }
    }
}
