/*
 * Language-image entry: an id plus one sprite path per language field read by
 * LangImgArtControl.GetLangImgStr.
 */
using GameFramework;

namespace Proj_CarFactory.LangImgArt
{
    public class LangImgArtData
    {
        public string id { get; set; }
        public string zh_cn { get; set; }
        public string zh_tw { get; set; }
        public string en { get; set; }
        public string ja { get; set; }
        public string ko { get; set; }
    }
}
