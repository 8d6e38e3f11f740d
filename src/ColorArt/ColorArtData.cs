/*
 * Colour entry: an id, an optional hex string, and four 0–255 channel values.
 */
namespace Proj_CarFactory.ColorArt
{
    public class ColorArtData
    {
        public string id { get; set; }
        public string cValue { get; set; }
        public int cR { get; set; }
        public int cG { get; set; }
        public int cB { get; set; }
        public int cA { get; set; }
    }
}
