using DBTSDK;
using UnityEngine.UI;

namespace GameFramework
{
    /// <summary>
    /// SDK feature switches on buttons: a function that is not open hides its button; an open one
    /// (other than the video, whose buttons run their own handler) shows its SDK page on click.
    /// </summary>
    public static class SDKExtension
    {
        public static bool IsOpen(this SDKOpenFunction function)
        {
            return DBTSDKManager.IsFunctionOpen(function);
        }

        public static void BindFunctionBtn(this SDKOpenFunction function, Button btn, params object[] args)
        {
            if (!function.IsOpen())
            {
                btn.gameObject.SetActive(false);
            }
            else if (function != SDKOpenFunction.AdsVideo)
            {
                btn.onClick.AddListener(() => DBTSDKManager.RunFunction(function));
            }
        }
    }
}
