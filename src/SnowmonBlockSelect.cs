/*
 * Runs the screen where the player picks three blocks, bottom, middle and head, to build a
 * snowman. Show resets the shared GameData.snowmonBlockList and starts a coroutine that polls its
 * count every frame. Each change in the count runs UpdateTitleText, which advances the prompt,
 * shows the chosen block's icon, moves the indicator and plays feedback. At the third block it
 * returns the UI to its root and spawns the snowman scene with the picks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

// This script manages the block selection screen prompting users to select which
// blocks will go into the snowman.
public class SnowmonBlockSelect : UIFurnaceBlockSelectScreen
{
    public I2.Loc.Localize titleTextLoc;
    public GameObject snomonScenePrefab;

    [Header("Snowman UI")]
    public Image baseImage;
    public Image midImage;
    public Image headImage;
    public Image baseBlockImage;
    public Image midBlockImage;

    public Image baseIndicator;
    public Image midIndicator;
    public Image headIndicator;

    public UIPopColorAnimation baseBlockAni;
    public UIPopColorAnimation midBlockAni;

    public RectTransform pKlawzRect;
    public Image pKlawz;
    public List<Sprite> pKlawzOptions;

    public bool rotDirection = false;

    public override void Show()
    {
        // Mythical blocks are hidden and rows stay expanded for this screen. The list is cleared
        // before base.Show so selection starts from zero.
        showMythicals = false;
        disableRowCollapse = true;
        GameData.snowmonBlockList.Clear();

        base.Show();

        baseIndicator.enabled = true;
        midIndicator.enabled = false;
        headIndicator.enabled = false;

        foreach (UIBlockBiomeGroup widget in m_widgetList)
        {
            widget.ExpandView(true);
        }

        // A 50% roll picks the first tilt direction; UpdateTitleText flips it after every pick so
        // the claw sprite rocks back and forth.
        rotDirection = ResourceManager.RollForChance(0.5);

        UpdateTitleText();

        StartCoroutine(WaitForBlockIncrease());
    }

    /// <summary>
    /// Polls instead of reacting to an event, so any code that appends to GameData.snowmonBlockList
    /// drives the screen. It records the count at start and loops until the coroutine is stopped.
    /// </summary>
    IEnumerator WaitForBlockIncrease()
    {
        int prevIndex = GameData.snowmonBlockList.Count;
        while (true)
        {
            if (prevIndex != GameData.snowmonBlockList.Count)
            {
                prevIndex = GameData.snowmonBlockList.Count;
                UpdateTitleText();
            }
            yield return null;
        }
    }

    void UpdateTitleText()
    {
        string term = string.Empty;
        List<AudioClip> cl = null;

        // The count is the index of the part now being chosen. For example, after one pick it is
        // 1, so the title asks for the middle and the base slot shows the first block's icon.
        switch (GameData.snowmonBlockList.Count)
        {
            case 0:                
                term = "SEASONAL_WINTER/TITLE_BUILD_BOTTOM";
                break;
            case 1:                
                term = "SEASONAL_WINTER/TITLE_BUILD_MIDDLE";
                baseBlockImage.sprite = BlockLevelManager.BlockDataDict[GameData.snowmonBlockList[0]].Icon;
                baseBlockAni.DoAnimation();
                baseIndicator.enabled = false;
                midIndicator.enabled = true;
                cl = BlockLevelManager.Instance.GetBlockResource(GameData.snowmonBlockList[0]).BlockDigAudio;
                break;
            case 2:
                term = "SEASONAL_WINTER/TITLE_BUILD_TOP";
                midBlockImage.sprite = BlockLevelManager.BlockDataDict[GameData.snowmonBlockList[1]].Icon;
                midBlockAni.DoAnimation();
                midIndicator.enabled = false;
                headIndicator.enabled = true;
                cl = BlockLevelManager.Instance.GetBlockResource(GameData.snowmonBlockList[1]).BlockDigAudio;
                break;
            case 3:
                UIScreenManager.Instance.BackToRoot();
                GameObject snomonScene = Instantiate (snomonScenePrefab);
                SnowMonzAnimation snowMonzAni = snomonScene.GetComponent<SnowMonzAnimation>();
                // SetBlocks receives the picks in reverse order: the third (head) first and the
                // first (base) last.
                if (snowMonzAni != null && GameData.snowmonBlockList.Count >= 3)
                {
                    snowMonzAni.SetBlocks (GameData.snowmonBlockList [2], GameData.snowmonBlockList [1], GameData.snowmonBlockList [0]);
                }
                cl = BlockLevelManager.Instance.GetBlockResource(GameData.snowmonBlockList[2]).BlockDigAudio;

                AudioManager.Play(ResourceManager.AudioLabel.CheerfulPopup);
                break;
        }

        if (GameData.snowmonBlockList.Count > 0)
        {
            // The current sprite is excluded so each pick visibly changes the claw. The tilt is 5
            // to 12 units of angle. With rotDirection true it is positive, and the next pick tilts
            // the other way.
            List<Sprite> list = pKlawzOptions.Where(x => x != pKlawz.sprite).ToList();
            pKlawz.sprite = list[UnityEngine.Random.Range(0, list.Count)];
            LeanTween.rotate(pKlawzRect, UnityEngine.Random.Range(5f, 12f) * (rotDirection ? 1 : -1), 0.4f).setEase(LeanTweenType.easeOutBack);
            rotDirection = !rotDirection;
            if (cl != null && cl.Count > 0)
                AudioManager.Play(cl[UnityEngine.Random.Range(0, cl.Count)]);
        }
        
        // Only the part awaiting a block is white. At count 3 all three are gray.
        baseImage.color = GameData.snowmonBlockList.Count == 0 ? Color.white : Color.gray;
        midImage.color = GameData.snowmonBlockList.Count == 1 ? Color.white : Color.gray;
        headImage.color = GameData.snowmonBlockList.Count == 2 ? Color.white : Color.gray;


        titleTextLoc.SetTerm(term);
    }
}
