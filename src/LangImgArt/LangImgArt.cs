/*
 * Holds a language-image key, set either through the constructor or afterwards.
 */
namespace Proj_CarFactory.LangImgArt
{
    public class LangImgArt
    {
        public string key { get; set; }
        public LangImgArt()
        {

        }
        public LangImgArt(string _key)
        {
            key = _key;
        }
    }
}
