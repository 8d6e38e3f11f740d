/*
 * UI layer names numbered 0 to 6 in declared order, with UIMain first.
 */
namespace GameFramework {
    public enum EUINode {
        UIMain,
        UIWindow,
        UIPopup,
        UITip,
        UIAlert,
        UIStory,
        UIMessage,
    }
}
