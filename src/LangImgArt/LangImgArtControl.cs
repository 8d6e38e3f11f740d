/*
 * Maps a key to a per-language sprite path using a static LangImgArtConfig table and applies that
 * sprite to UI Images. The table is loaded from the config asset bundle or taken from ConfigMgr,
 * each only while it is empty. RefAllImage finds the UILangImgArt components under UICanvas and
 * refreshes each one for the current language. GetLangSprite only changes an Image on Windows
 * player, Android and iPhone, and only for keys present in the table.
 */
using System.Collections.Generic;
using GameFramework;
using AssetBundles;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

namespace Proj_CarFactory.LangImgArt
{
    public class LangImgArtControl
    {
        // 获取所有数据
        private static Dictionary<object, LangImgArtConfig> dicLangImgArt = new Dictionary<object, LangImgArtConfig>();
        public static void SetLangImgArtData()
        {
            if (dicLangImgArt.Count == 0)
            {
                dicLangImgArt.Clear();
                string tableName = typeof(LangImgArtConfig).Name;
                UnityEngine.Object textAsset = AssetBundleManager.LoadAssetAsync("Data/Config/".TrimEnd('/').ToLower() + ".unity3d", tableName, typeof(UnityEngine.Object)).GetAsset<UnityEngine.Object>();
                if (textAsset != null)
                {
                    List<LangImgArtConfig> dataList = JsonMapper.ToObject<List<LangImgArtConfig>>(textAsset.ToString());
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        if (dicLangImgArt.ContainsKey(dataList[i].UniqueID))
                        {
                            CLog.Error(string.Format("表[{0}]中有相同键({1})", tableName, dataList[i].UniqueID));
                            continue;
                        }
                        dicLangImgArt.Add(dataList[i].UniqueID, dataList[i]);
                    }
                }
                else
                {
                    CLog.Error("配置文件不存在" + tableName);
                }
            }
        }

        /// <summary>
        /// GetComponentsInChildren without includeInactive skips inactive objects, so hidden images
        /// keep their old sprite until they are refreshed again.
        /// </summary>
        public static void RefAllImage()
        {
            GameObject uiCanvas = GameObject.Find("UICanvas");
            if (uiCanvas != null)
            {

                UILangImgArt[] uiLangArts = uiCanvas.GetComponentsInChildren<UILangImgArt>();
                Debug.Log("======" + uiLangArts.Length);
                for (int i = 0; i < uiLangArts.Length; i++)
                {
                    uiLangArts[i].Refresh(GameFrameEntry.GetModule<LangModule>().LangType);
                }
            }
        }


        /// <summary>
        /// 设置配置表方式下数据
        /// </summary>
        private static void SetConfigLangImgArt()
        {
            if (dicLangImgArt.Count == 0)
            {
                dicLangImgArt = ConfigMgr.Instance.dicLangImgArt;
            }
        }

        private static void SetSprite(Image image, string key, ELangType eLang)
        {
            string imagePath = GetLangImgStr(key, eLang);
            // The atlas is the text before the first underscore, so every language variant of one
            // image shares an atlas.
            string atlasPath = imagePath.Split('_')[0];  //ui/uilangimgart/startgame_cn

            image.SetSprite(imagePath, atlasPath, false);
        }

        /// <summary>
        /// A missing key throws from the dictionary indexer. Callers going through GetLangSprite
        /// have already checked the key. A language not listed returns an empty string.
        /// </summary>
        public static string GetLangImgStr(string key, ELangType eLang)
        {
            switch (eLang)
            {
                case ELangType.ZH_CN:
                    return dicLangImgArt[key].zh_cn;
                case ELangType.ZH_TW:
                    return dicLangImgArt[key].zh_tw;
                case ELangType.EN:
                    return dicLangImgArt[key].en;
                case ELangType.JA:
                    return dicLangImgArt[key].ja;
                case ELangType.KO:
                    return dicLangImgArt[key].ko;
            }
            return string.Empty;
        }

        /// <summary>
        /// On any other platform the Image is left unchanged.
        /// </summary>
        public static void GetLangSprite(Image image, string key, ELangType eLang)
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SetConfigLangImgArt();

                if (dicLangImgArt.ContainsKey(key))
                    SetSprite(image, key, eLang);
            }
        }

    }




}
