/*
 * UI animation choices, with None first so that it is the default value.
 */
namespace GameFramework {
    public enum EUIAnim {
        None,
        FadeIn,
        FadeOut,
        ScaleIn,
        ScaleOut
    }
}
