/*
 * Language and platform enums; ELangType counts from 0 with ZH_CN as default, while EPlatformType
 * uses explicit codes 1 and 101 to 107.
 */
using UnityEngine;

namespace GameFramework {
    public enum ELangType {
        ZH_CN,
        ZH_TW,
        EN,
        JA,
        KO,
    }

    public enum EPlatformType {
        AccountPwd = 1,
        HY_MC = 101,
        HY_GP = 102,
        HY_IOS = 103,
        SDK_Test = 104,
        SDK_Release = 105,
        SDK_TestIOS = 106,
        SDK_ReleaseIOS = 107,
    }
}
