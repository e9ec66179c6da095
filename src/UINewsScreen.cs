/*
 * Shows news items from PFNewsController one at a time, with LeanTween fades between a loading
 * panel and a news panel. Show either displays the cached news at once or requests it and runs
 * WaitForNews. WaitForNews animates loading dots until news exists, then picks the newest item and
 * fades it in. m_currIndex is the shared cursor: the next and previous buttons move it,
 * SelectNewestNews sets it, and ShowIndexedNews reads it when its fade-out completes.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

public class UINewsScreen : UIScreenManager.UIScreen
{
    //members
    public TextMeshProUGUI subtitleText;
    public TextMeshProUGUI newsContentText;

    public TextMeshProUGUI loadingText;

    public CanvasGroup loadingRoot;
    public CanvasGroup newsRoot;

    //state variables
    private int m_currIndex = 0;

    //Overrides
    public override void Show()
    {
        base.Show();

        // Both panels start hidden so the following fades begin from zero alpha.
        loadingRoot.alpha = 0.0f;
        newsRoot.alpha = 0.0f;

        // Cached news is shown at the current index kept from earlier visits; only the fetch path
        // selects the newest item.
        if(PFNewsController.HasNews())
        {
            ShowNews();
        }
        else
        {
            PFNewsController.FetchNewsFromServer();

            ShowLoading();
            StartCoroutine(WaitForNews());
        }
    }

    //Methods

    //OnClick
    public void OnNextButton()
    {
        List<TitleNewsItem> loadedList = PFNewsController.GetNews();
        int index = m_currIndex;
        if(loadedList != null)
        {
            // The upper bound is the last index, never below 0, so with 3 items at index 2 the
            // result stays 2 and nothing is redrawn; an empty list also leaves the index at 0.
            m_currIndex = Mathf.Clamp(m_currIndex + 1, 0, Mathf.Max(0, loadedList.Count - 1));
        }

        if (index != m_currIndex)
        {
            ShowIndexedNews();
        }
    }

    //OnClick
    public void OnPrevButton()
    {
        List<TitleNewsItem> loadedList = PFNewsController.GetNews();
        int index = m_currIndex;
        if (loadedList != null)
        {
            // At index 0 the step to -1 is clamped back to 0, so nothing is redrawn.
            m_currIndex = Mathf.Clamp(m_currIndex - 1, 0, loadedList.Count);
        }

        if (index != m_currIndex)
        {
            ShowIndexedNews();
        }
    }


    public void SelectNewestNews()
    {
        List<TitleNewsItem> loadedList = PFNewsController.GetNews();
        if (loadedList != null)
        {
            //Find the item in the loaded list with the most recent timestamp
            System.DateTime recentTime = System.DateTime.MinValue;
            for (int i = 0; i < loadedList.Count; ++i)
            {
                // The strict comparison keeps the earliest index among equal timestamps; an empty
                // list leaves m_currIndex unchanged.
                if (loadedList[i].Timestamp > recentTime)
                {
                    recentTime = loadedList[i].Timestamp;
                    m_currIndex = i;
                }
            }
        }
    }

    private void ShowIndexedNews()
    {
        // Fades out over 0.25 seconds, replaces the text on completion, then fades back in.
        LeanTween.alphaCanvas(newsRoot, 0f, 0.25f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            List<TitleNewsItem> loadedList = PFNewsController.GetNews();
            if (loadedList != null)
            {
                if (loadedList.Count > 0)
                {
                    // Reads m_currIndex when the fade-out finishes, not when the method was
                    // called.
                    TitleNewsItem itemToFill = loadedList[m_currIndex];
                    subtitleText.text = itemToFill.Title;
                    newsContentText.text = itemToFill.Body;

                    //save off last lastupdated so we can show appropriate news.
                    if(itemToFill.Timestamp >= PFNewsController.lastReadTime)
                    {
                        PFNewsController.lastReadTime = itemToFill.Timestamp;
                    }
                }
                else
                {
                    // An empty list shows the localized no-news message as the subtitle.
                    newsContentText.text = string.Empty;
                    subtitleText.text = ScriptLocalization.Get("UI_MENUS/SETTINGS_NO_NEWS");
                }
            }

            LeanTween.alphaCanvas(newsRoot, 1f, 0.25f).setEase(LeanTweenType.easeOutCubic);
        });
    }

    private void ShowNews()
    {
        LeanTween.alphaCanvas(loadingRoot, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            ShowIndexedNews();
        });
    }

    private void ShowLoading()
    {
        LeanTween.alphaCanvas(newsRoot, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            LeanTween.alphaCanvas(loadingRoot, 1f, 0.5f).setEase(LeanTweenType.easeOutCubic);
        });
    }

    //Coroutine
    private IEnumerator WaitForNews()
    {
        float startTime = Time.time;
        // Loops while news is missing or less than 1.5 seconds have passed, so the loading dots
        // show for at least that long even if news arrives at once.
        while(!PFNewsController.HasNews() || Time.time - startTime < 1.5f)
        {

            // Cycles the dots every 0.3 seconds: ".", "..", "..." and then back to ".".
            if(loadingText.text.Length >= 3)
            {
                loadingText.text = ".";
            }
            else
            {
                loadingText.text += ".";
            }

            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(0.2f);

        // The newest item is selected before the loading panel fades out into it.
        SelectNewestNews();
        ShowNews();
    }
}
