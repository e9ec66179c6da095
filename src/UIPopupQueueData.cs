using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
#if HAS_I2_LOCALIZATION
using I2.Loc;
using static I2.Loc.ScriptLocalization;
#endif

#if PM_TWOD
using TileTypes;
#endif
#if BEST_HTTP_ASSET && HAS_THIRD_PARTY
using BestHTTP;
#endif

[System.Serializable]
public class UIPopupQueueData
{
    public string screenName;
    public System.Action successCallback;

    public UIPopupQueueData(string p_name, System.Action p_callback = null)
    {
        screenName = p_name;
        successCallback = p_callback;
    }
}
