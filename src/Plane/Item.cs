/*
 * Wraps a RewardConfig as a RandomObject whose weight is the config's weight, so reward configs
 * can be drawn by weight.
 */
using GameFramework;

namespace Proj_CarFactory.Plane
{
    public class Item : RandomObject{
        public RewardConfig config;
        public Item(RewardConfig _config)
        {
            Weight = _config.weight;
            config = _config;
        }
    }
}
