/*
 * Wraps a colour key. Value looks the key up through ColorArtControl.GetColor each time it is
 * read.
 */
using UnityEngine;

namespace Proj_CarFactory.ColorArt
{
    public class ColorArt
    {
        public string key { get; set; }
        public Color Value { get { return ColorArtControl.GetColor(key); } }

        public ColorArt()
        {

        }
        public ColorArt(string _key)
        {
            key = _key;
        }
    }
}
