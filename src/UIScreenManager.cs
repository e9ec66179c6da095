using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The uGUI screen stack. Show(name) instantiates the prefab "UI/Screens/" + name under this
/// canvas. The primary screens (Main and the bottom bar menus) replace each other; every other
/// screen is a modal that stacks over the current one until it removes itself.
/// </summary>
public class UIScreenManager : MonoBehaviour
{
    /// <summary>
    /// Base of every shown screen. A prefab without one gets a plain UIScreen when shown.
    /// </summary>
    public class UIScreen : MonoBehaviour
    {
        internal string m_screenName = string.Empty;
        internal bool m_isModal;
        internal bool m_removed;

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        // Called when the screens above this one have gone.
        public virtual void OnRegainActive()
        {
        }

        // Back closes a modal; on a primary screen it returns to Main.
        public virtual void OnBack()
        {
            if (m_isModal)
            {
                RemoveSelf();
            }
            else if (m_screenName != MainScreenName && _instance != null)
            {
                _instance.Show(MainScreenName);
            }
        }

        protected virtual void OnDestroy()
        {
            // Destroyed from outside the manager: drop it from the stack.
            if (!m_removed && _instance != null)
            {
                m_removed = true;
                _instance.OnScreenRemoved(this);
            }
        }

        // Takes this screen off the stack and destroys it; repeated calls do nothing.
        public void RemoveSelf()
        {
            if (m_removed)
            {
                return;
            }

            m_removed = true;
            if (_instance != null)
            {
                _instance.OnScreenRemoved(this);
            }
            Destroy(gameObject);
        }
    }

    public const string ScreenPrefabPath = "UI/Screens/";
    public const string MainScreenName = "Main";

    // The screens of the bottom bar: showing one replaces the current screen and closes the modals.
    private static readonly string[] PrimaryScreens =
    {
        MainScreenName, "InventoryMenu", "StoreScreen", "PlayerEquipMenu", "ChestScreen", "BiomeScreen", "SocialScreen"
    };

    private static UIScreenManager _instance = null;
    public static UIScreenManager Instance { get { return _instance; } }

    /// <summary>
    /// True while any click block source is registered: uGUI clicks are ignored then.
    /// </summary>
    public static bool ClickBlocked { get { return _instance != null && _instance.m_clickBlockSources.Count > 0; } }

    public event Action<string, bool> OnScreenChange;

    private readonly List<UIScreen> m_screens = new List<UIScreen>();
    private readonly List<UIPopupQueueData> m_modalQueue = new List<UIPopupQueueData>();
    private readonly HashSet<string> m_clickBlockSources = new HashSet<string>();

    void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
    }

    void Start()
    {
        FirstScreenShow();
    }

    void Update()
    {
        ProcessModalQueue();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void FirstScreenShow()
    {
        // Only the first call shows Main; later ones leave the current screen alone.
        if (m_screens.Count == 0)
        {
            Show(MainScreenName);
        }
    }

    public void Show(string screenName)
    {
        bool isModal = Array.IndexOf(PrimaryScreens, screenName) < 0;

        // A screen already open comes back to the top: the screens above it close.
        int existing = m_screens.FindLastIndex(s => s.m_screenName == screenName);
        if (existing >= 0)
        {
            if (existing < m_screens.Count - 1)
            {
                CloseScreensAbove(existing);
                m_screens[existing].OnRegainActive();
            }
            RaiseScreenChange(m_screens[existing]);
            return;
        }

        GameObject prefab = GetScreenPrefab(screenName);
        if (prefab == null)
        {
            Debug.LogError("UIScreenManager: no screen prefab " + ScreenPrefabPath + screenName);
            return;
        }

        if (!isModal)
        {
            CloseScreensAbove(-1);
        }

        GameObject go = Instantiate(prefab, transform, false);
        go.name = screenName;
        UIScreen screen = go.GetComponent<UIScreen>();
        if (screen == null)
        {
            screen = go.AddComponent<UIScreen>();
        }
        screen.m_screenName = screenName;
        screen.m_isModal = isModal;
        m_screens.Add(screen);

        screen.Show();
        RaiseScreenChange(screen);
    }

    // Closes every modal and shows Main.
    public void BackToRoot()
    {
        Show(MainScreenName);
    }

    /// <summary>
    /// The modal is shown once no other modal is open and no click block source is registered;
    /// its callback runs right after it is shown. p_first puts it at the head of the queue.
    /// </summary>
    public void QueueModal(UIPopupQueueData data, bool p_first = false)
    {
        if (p_first)
        {
            m_modalQueue.Insert(0, data);
        }
        else
        {
            m_modalQueue.Add(data);
        }

        ProcessModalQueue();
    }

    public T GetScreenComponent<T>()
    {
        // Searches from the top screen down.
        for (int i = m_screens.Count - 1; i >= 0; --i)
        {
            T comp = m_screens[i].GetComponentInChildren<T>(true);
            if (comp != null)
            {
                return comp;
            }
        }
        return default(T);
    }

    public T GetActiveScreenComponent<T>()
    {
        if (m_screens.Count == 0)
        {
            return default(T);
        }
        return m_screens[m_screens.Count - 1].GetComponentInChildren<T>(true);
    }

    public GameObject GetScreenPrefab(string screenName)
    {
        return Resources.Load<GameObject>(ScreenPrefabPath + screenName);
    }

    public string GetActiveScreenName()
    {
        return m_screens.Count == 0 ? string.Empty : m_screens[m_screens.Count - 1].m_screenName;
    }

    public void RegisterClickBlockSource(string source)
    {
        m_clickBlockSources.Add(source);
    }

    public void UnregisterClickBlockSource(string source)
    {
        m_clickBlockSources.Remove(source);
    }

    private void ProcessModalQueue()
    {
        if (m_modalQueue.Count == 0 || m_clickBlockSources.Count > 0)
        {
            return;
        }

        for (int i = 0; i < m_screens.Count; ++i)
        {
            if (m_screens[i].m_isModal)
            {
                return;
            }
        }

        UIPopupQueueData data = m_modalQueue[0];
        m_modalQueue.RemoveAt(0);
        Show(data.screenName);
        if (data.successCallback != null)
        {
            data.successCallback();
        }
    }

    // Hides and destroys the screens above the index, top first.
    private void CloseScreensAbove(int index)
    {
        while (m_screens.Count - 1 > index)
        {
            UIScreen screen = m_screens[m_screens.Count - 1];
            m_screens.RemoveAt(m_screens.Count - 1);
            if (screen == null)
            {
                continue;
            }

            // Marked first, so a Hide that calls RemoveSelf does not touch the stack again.
            screen.m_removed = true;
            screen.Hide();
            Destroy(screen.gameObject);
        }
    }

    private void OnScreenRemoved(UIScreen screen)
    {
        int index = m_screens.IndexOf(screen);
        if (index < 0)
        {
            return;
        }

        m_screens.RemoveAt(index);
        if (index == m_screens.Count && m_screens.Count > 0)
        {
            UIScreen top = m_screens[m_screens.Count - 1];
            top.OnRegainActive();
            RaiseScreenChange(top);
        }
    }

    private void RaiseScreenChange(UIScreen screen)
    {
        if (OnScreenChange != null)
        {
            OnScreenChange(screen.m_screenName, screen.m_isModal);
        }
    }
}
