using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// HUD list of the running status effects: one copy of effectTemplate per effect, showing the
/// effect and its time left (refreshed every frame; RefreshAll rebuilds the list).
/// </summary>
public class UIStatusEffectController : MonoBehaviour
{
    public static UIStatusEffectController Instance { get; private set; }

    public GameObject effectTemplate;
    public Transform effectRoot;

    private readonly Dictionary<StatusSource, TextMeshProUGUI> m_entries = new Dictionary<StatusSource, TextMeshProUGUI>();

    void Awake()
    {
        Instance = this;
        effectTemplate.SetActive(false);
    }

    void Start()
    {
        RefreshAll();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void RefreshAll()
    {
        foreach (TextMeshProUGUI entry in m_entries.Values)
        {
            Destroy(entry.gameObject);
        }
        m_entries.Clear();

        foreach (StatusSource source in StatusEffectController.ActiveEffects.Keys)
        {
            GameObject go = Instantiate(effectTemplate, effectRoot, false);
            go.name = source.ToString();
            go.SetActive(true);
            TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>() ?? go.AddComponent<TextMeshProUGUI>();
            m_entries[source] = text;
        }
        UpdateTimes();
    }

    void Update()
    {
        UpdateTimes();
    }

    void UpdateTimes()
    {
        // Reading the effects first lets any that ended rebuild the list before it is walked.
        Dictionary<StatusSource, DateTime> active = StatusEffectController.ActiveEffects;
        DateTime now = UnbiasedTime.Instance.UtcNow();
        foreach (KeyValuePair<StatusSource, TextMeshProUGUI> entry in m_entries)
        {
            DateTime end;
            active.TryGetValue(entry.Key, out end);
            string time = end == DateTime.MaxValue ? string.Empty : " " + TimeSpan.FromSeconds(Math.Max(0d, (end - now).TotalSeconds)).ToString(@"hh\:mm\:ss");
            entry.Value.text = Localizer.GetLocalString(entry.Key) + time;
        }
    }
}
