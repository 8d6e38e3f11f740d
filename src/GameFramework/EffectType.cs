/*
 * Effect kinds numbered from zero, with Normal as the default value.
 */
namespace GameFramework {
    public enum EffectType {
        Normal,
        Fly,
        Line,
        Scene,
    }
}
