/*
 * Carries the data for one tip: the text, optional sprites, button callbacks and animation
 * settings. Its constructors cover text alone, text with sprites, text with an action, and all
 * three.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework;
using System.Collections.Generic;
using System;

namespace Proj_CarFactory.UI.TipUI
{
    /// <summary>
    /// TIPs数据
    /// </summary>
    public class TipUIData
    {
        /// <summary>
        /// TIP文字
        /// </summary>
        public string tipLang
        {
            get
            {
                // The stored string goes through LangModule.Get on every read; the result is never
                // cached.
                return GameFrameEntry.GetModule<LangModule>().Get(_tipLang);
            }
        }
        private string _tipLang;
        /// <summary>
        /// 图片数组
        /// </summary>
        public List<Sprite> tipSprites { get; set; }
        /// <summary>
        /// TIP播放时间
        /// </summary>
        public TipAnima tipAnimaIn = TipAnima.TipAnima_Alpha;
        public TipAnima tipAnimaOut = TipAnima.TipAnima_Alpha;
        /// <summary>
        /// These are readonly and no constructor sets them, so they stay 0.3, 0.3 and 3.0 for every
        /// instance.
        /// </summary>
        public readonly float animaInTime = 0.3f;
        public readonly float animaOutTime = 0.3f;
        public readonly float playTime = 3.0f;
        /// <summary>
        /// 点击事件
        /// </summary>
        public Action OKClick { get; set; }

        /// <summary>
        /// 点击事件
        /// </summary>
        public Action BackClick { get; set; }
        /// <summary>
        /// 提示框仅用于文本类型
        /// </summary>
        public TipUIData(string tip)
        {
            // Fields a constructor does not take stay null: sprites and OKClick here. BackClick
            // stays null in every constructor, and only its setter fills it.
            _tipLang = tip;
        }
        /// <summary>
        /// 提示框用于文本+图片类型
        /// </summary>
        public TipUIData(string tip, List<Sprite> sprites)
        {
            _tipLang = tip;
            tipSprites = sprites;
        }
        /// <summary>
        /// 提示框用于文本事件类型
        /// </summary>
        public TipUIData(string tip, Action action)
        {
            _tipLang = tip;
            OKClick = action;
        }
        /// <summary>
        /// 提示框用于点文本+图片+事件类型
        /// </summary>
        public TipUIData(string tip, List<Sprite> sprites, Action action)
        {
            _tipLang = tip;
            tipSprites = sprites;
            OKClick = action;
        }

    }
}
