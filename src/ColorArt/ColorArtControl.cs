/*
 * Resolves colour keys to Unity colours from a static ColorArtConfig table. The table is filled
 * either from the config asset bundle by SetColorArtData or from ConfigMgr by SetConfigColor, and
 * each does so only while the table is empty. GetColor fills it through ConfigMgr, then reads
 * either a hex string or four 0–255 channels, and returns white for unknown keys.
 */
using System.Collections.Generic;
using GameFramework;
using AssetBundles;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

namespace Proj_CarFactory.ColorArt
{
    public class ColorArtControl
    {
        // 获取所有数据
        private static Dictionary<object, ColorArtConfig> dicColorArt = new Dictionary<object, ColorArtConfig>();
        /// <summary>
        /// The bundle path evaluates to "data/config.unity3d". When a UniqueID is duplicated, the
        /// first entry is kept and each repeat is logged and skipped.
        /// </summary>
        public static void SetColorArtData()
        {
            if (dicColorArt.Count == 0)
            {
                dicColorArt.Clear();
                string tableName = typeof(ColorArtConfig).Name;
                UnityEngine.Object textAsset = AssetBundleManager.LoadAssetAsync("Data/Config/".TrimEnd('/').ToLower() + ".unity3d", tableName, typeof(UnityEngine.Object)).GetAsset<UnityEngine.Object>();
                if (textAsset != null)
                {
                    List<ColorArtConfig> dataList = JsonMapper.ToObject<List<ColorArtConfig>>(textAsset.ToString());
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        if (dicColorArt.ContainsKey(dataList[i].UniqueID))
                        {
                            CLog.Error(string.Format("表[{0}]中有相同键({1})", tableName, dataList[i].UniqueID));
                            continue;
                        }
                        dicColorArt.Add(dataList[i].UniqueID, dataList[i]);
                    }
                }
                else
                {
                    CLog.Error("配置文件不存在" + tableName);
                }
            }
        }


        /// <summary>
        /// 设置配置表方式下数据
        /// </summary>
        public static void SetConfigColor()
        {
            if (dicColorArt.Count == 0)
            {
                dicColorArt.Clear();
                // Points the field at ConfigMgr's dictionary itself, so later lookups read that
                // same instance.
                dicColorArt = ConfigMgr.Instance.dicColorArt;
            }
        }

        public static Color GetColor(string key)
        {
            // 特殊平台直接读
            Color color = Color.white;
            // This branch and the code after it do the same steps, so the result does not depend
            // on the platform.
            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SetConfigColor();
                // A non-empty cValue wins and is parsed with "#" prefixed. Otherwise each channel
                // is divided by 255, so cR 255 gives 1.0 and 128 gives about 0.5.
                if (dicColorArt.ContainsKey(key))
                {
                    // 兼容两种颜色模式
                    if (!string.IsNullOrEmpty(dicColorArt[key].cValue))
                        ColorUtility.TryParseHtmlString("#" + dicColorArt[key].cValue, out color);
                    else
                        color = new Color(dicColorArt[key].cR / 255f, dicColorArt[key].cG / 255f, dicColorArt[key].cB / 255f, dicColorArt[key].cA / 255f);

                }
                return color;
            }

            // 拉取配置表!            
            SetConfigColor();
            if (dicColorArt.ContainsKey(key))
            {
                // 兼容两种颜色模式
                if (!string.IsNullOrEmpty(dicColorArt[key].cValue))
                    ColorUtility.TryParseHtmlString("#" + dicColorArt[key].cValue, out color);
                else
                    color = new Color(dicColorArt[key].cR / 255f, dicColorArt[key].cG / 255f, dicColorArt[key].cB / 255f, dicColorArt[key].cA / 255f);
                    
            }

            return color;
              
        }


    }
}
