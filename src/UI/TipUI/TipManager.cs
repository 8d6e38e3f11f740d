/*
 * Tip display enums for animation, vertical position, layout and show direction; each starts at 1
 * and counts up, so the default 0 names no member.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameFramework;

namespace Proj_CarFactory.UI.TipUI
{
    public enum TipAnima
    {
        TipAnima_None = 1,
        TipAnima_Scale,
        TipAnima_ScaleX,
        TipAnima_ScaleY,
        TipAnima_Alpha
    }
    public enum TipPositon
    {
        TipTop = 1,  //y轴上方
        TipCenter,  //y轴中间
        TipBottom,  //y轴下方
    }
    public enum TipUIType
    {
        TipText = 1,  //有文本
        TipWithBack,  //带背景
        TipWithOK,  //带确定按钮的
    }

    public enum ShowUIType
    {
        ShowIn = 1,
        ShowOut,
    }
}
