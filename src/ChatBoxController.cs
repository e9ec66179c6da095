/*
 * Shows chat boxes from ChatBoxData assets and prepares their text. PlayChat loads the data
 * through a cache and then places the chat UI. If a boss with a UIParent is spawned, a new copy of
 * the chat prefab is parented under it; otherwise the prefab is shown as a screen by
 * UIScreenManager. The data is set before Play runs. ChatifyText puts "* " at the start of each
 * line and takes out {[d_N]} delay markers, storing each delay in the caller's dictionary.
 */
using System.Collections.Generic;
using M8;
using Sirenix.OdinInspector;
using Story;
using UnityEngine;

public class ChatBoxController:SingletonBehaviour<ChatBoxController>
{
    public string ChatBoxPrefabName;

    private UIChatBoxInstance m_activeInstance;

    private Dictionary<string, ChatBoxData> m_loadedChatBoxData = new Dictionary<string, ChatBoxData>();


    protected override void OnInstanceInit()
    {
        base.OnInstanceInit();
    }


    /// <summary>
    /// Returns null when no data loads for the id or no UIChatBoxInstance is found; otherwise the
    /// playing instance.
    /// </summary>
    public static UIChatBoxInstance PlayChat( string _chatBoxDataId )
    {
        var _data = LoadChatData(_chatBoxDataId);
        if (null == _data)
        {
            return null;
        }

        BossScript script = BossControllerNew.Instance.GetCurrentBoss();

        GameObject instance = null;
        if (script != null && script.UIParent != null)
        {
            instance = GameObject.Instantiate(UIScreenManager.Instance.GetScreenPrefab(ChatBoxController.instance.ChatBoxPrefabName)) as GameObject;

            RectTransform rect = instance.GetComponent<RectTransform>();
            if (rect)
            {
                // The false argument keeps the prefab's local layout instead of its world position
                // under the boss's UI parent.
                rect.SetParent(script.UIParent.transform, false);
            }
            
        }

        UIChatBoxInstance uiInstance = null;
        if (instance != null)
        {
            uiInstance = instance.GetComponent<UIChatBoxInstance>();
        }
        else
        {
            // Fallback when no boss or boss UI parent exists.
            UIScreenManager.Instance.Show(ChatBoxController.instance.ChatBoxPrefabName);
            uiInstance = UIScreenManager.Instance.GetScreenComponent<UIChatBoxInstance>();
        }

        if (null != uiInstance)
        {
            uiInstance.SetData(_data);
            uiInstance.Play();
            return uiInstance;
        }
        return null;
    }

    private static ChatBoxData LoadChatData( string _key )
    {
        ChatBoxData data = null;
        // Only successful loads are cached, so a missing asset is looked up in Resources again on
        // each call.
        if (!instance.m_loadedChatBoxData.ContainsKey(_key))
        {
            data =
                Resources.Load("ScriptableObjects/ChatBoxData/" + _key) as
                    ChatBoxData;
            if (null != data)
            {
                instance.m_loadedChatBoxData.Add(_key, data);
            }
        }
        else
        {
            data = instance.m_loadedChatBoxData[_key];
        }
        return data;
    }


    /// <summary>
    /// Returns "CHATIFY ERROR" for null or empty input; _delays must be non-null. Each delay is
    /// keyed by the marker's input position plus one, not its output position. For example,
    /// "Hi{[d_0.5]}there" adds delays[3] = 0.5 and returns "* Hithere".
    /// </summary>
    public static string ChatifyText(string _str, Dictionary<int, float> _delays )
    {
        if (string.IsNullOrEmpty(_str)) 
        {
            return "CHATIFY ERROR";
        }
        Dictionary<int, string> prinsertions = new Dictionary<int, string>
        {
            {0, "* "}
        };
        string retStr = string.Empty;
        int index = 0;
        int offset = 0;
        while (index < _str.Length)
        {
            char curChar = _str[index];
            bool isLastElement = index == _str.Length -1;
            // The last character is copied without these checks, so a trailing newline gets no "*
            // " after it.
            if (!isLastElement)
            {
                if (curChar == '{')
                {
                    int embeddedStartIndex = index + 3;
                    // Needs at least four characters from '{' for the "{[d_" comparison below.
                    if (embeddedStartIndex < _str.Length)
                    {
                        string possibleEmbeddedTimeStr = _str.Substring(index, 4);
                        if (string.Compare(possibleEmbeddedTimeStr, "{[d_") == 0)
                        {
                            int tempIndex = embeddedStartIndex + 1;
                            string delayStr = string.Empty;
                            bool isOk = false;
                            for (int tempcnt = tempIndex; tempcnt < _str.Length; tempcnt++)
                            {
                                char tempChar = _str[tempcnt];
                                if (tempChar == ']')
                                {
                                    // Skips the ']' and the one character after it, expected to be
                                    // the closing '}'.
                                    tempIndex = tempcnt +2;
                                    isOk = true;
                                    break;
                                }
                                else
                                {
                                    delayStr += tempChar.ToString();
                                }
                            }
                            if (tempIndex <= _str.Length && isOk)
                            {
                                // float.Parse throws on text between "{[d_" and ']' that is not a
                                // number.
                                float chatDelay = float.Parse(delayStr);
                                _delays.Add(index + 1, chatDelay);
                                index = tempIndex;
                                continue;
                            }
                        }
                    }
                }
                else if (curChar == '\n')
                {
                    // The key is offset + 1 so the mark goes after the '\n', shifted by the 2
                    // characters of each "* " recorded before it. For example,
                    // "a\nb" becomes "* a\n* b".
                    prinsertions.Add(offset + 1 + 2 * prinsertions.Count, "* ");
                }
            }
            retStr += curChar.ToString();
            offset++;
            index++;
        }

        // Each key already counts the marks added before it, so the marks must go in ascending
        // order, the order in which they were added.
        foreach (KeyValuePair<int, string> insertPair in prinsertions)
        {
            retStr = retStr.Insert(insertPair.Key, insertPair.Value);
        }
        return retStr;
    }
}
