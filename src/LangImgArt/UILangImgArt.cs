/*
 * Unity component that sets the Image on its GameObject to the sprite for its key. It does this in
 * Start for the current LangModule language, and again whenever Refresh is called with a language,
 * as LangImgArtControl.RefAllImage does.
 */
using GameFramework;
using Object = UnityEngine.Object;
using UnityEngine;
using Proj_CarFactory.LangImgArt;
using UnityEngine.UI;

namespace Proj_CarFactory.LangImgArt
{
    public class UILangImgArt : MonoBehaviour
    {
        public string key;
        Image imageTarget;
        void Start()
        {
            imageTarget = this.gameObject.GetComponent<Image>();
            LangImgArtControl.GetLangSprite(imageTarget, key, GameFrameEntry.GetModule<LangModule>().LangType);
        }

        public void Refresh(ELangType eLangType)
        {
            // Fetches the Image again because Refresh can run before Start has set imageTarget.
            imageTarget = this.gameObject.GetComponent<Image>();
            LangImgArtControl.GetLangSprite(imageTarget, key, eLangType);
        }
    }
}
