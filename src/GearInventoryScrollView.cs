using System.Collections.Generic;
using UnityEngine;

public class GearInventoryScrollView : GUITouchScrollView
{

    public enum GearGroup
    {
        Armor = 0,
        Weapons = 1,
        BiomePlain = 2,
        BiomeDesert = 3,
        BiomeTundra = 4,
        BiomeCave = 5,
        BiomeNether = 6,
        BiomeMesa = 7,
        BiomeJungle = 8,
        BiomeOcean = 9,
        BiomeMoon = 10,
        BiomeMars = 11,
        BiomeVolcano = 12,
        BiomeTwilightForest = 13,
        BiomeTheEnd = 14,
        BiomeWasteland = 15,
        BiomeSky = 16,
        BiomeHerobrineLair = 17,
        Boss = 18,
        Treasures = 19,
        SeasonHalloween = 20,
        SeasonHarvest = 21,
        SeasonLucky = 22,
        SeasonWinter = 23,
        SeasonEggHunt = 24,
        Companions = 25,
        Legacy = 26,
        RareKeys = 27,
        MythicalItems = 28,
    }

    Rect rScrollFrame;
    Rect rCircContainer;
    Rect rCircImgContainer;
    Rect rCircLockContainer;
    Rect rHeaderContainer;

    float rCircX_padding;
    float rCircImg_padding;
    float rCircLock_padding;
    float[] rCircX_centerPadding;

    Color lightOverlay;
    Color darkOverlay;
    Color whiteOverlay;

    GUIStyle GroupTitleStyle;

    Texture2D btn_texture;
    Texture2D lockTex;
    Texture2D qMarkTex;

    int maxItemsPerRow;
    bool isNarrowSize;
    float buttonSize;

    Dictionary<GearGroup, List<GearItem>> GearGroupList;
    List<GearGroup> skippedGroups;
    string[] groupHeaderTitles;
    int groupOptions;
    int numOfItems;
    string unlockProgressTxt;

    public GearInventoryScrollView(Rect wRect, int rowHeight) : base(wRect, rowHeight)
    {
        float window_padding = rowHeight * 0.04f;
        // Tall screens (height over 1.8 times width) get 4 larger buttons per row instead of 5
        // smaller ones.
        isNarrowSize = ((float)Screen.height / (float)Screen.width) > 1.8f;
        maxItemsPerRow = isNarrowSize ? 4 : 5;
        
        rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + window_padding,
                                      listSize.x, windowRect.height - (window_padding * 2.0f));

        listSize.y = rScrollFrame.height;

        if(isNarrowSize)
        {
            buttonSize = listSize.x * 0.22f;
        }
        else
        {
            buttonSize = listSize.x * 0.16f;
        }

        // Row height is a little over one button, e.g. 80 becomes 102, so there is room below each
        // button before the next row.
        rowSize.y = (int)(buttonSize * 1.285f);


        rHeaderContainer = new Rect(0.0f, 0.0f, listSize.x, buttonSize / 4.0f);
        // Equal gaps on both edges and between columns, e.g. width 500, not narrow: button 80, gap
        // (500 - 400) / 6 = 16.67.
        rCircX_padding = (listSize.x - ((maxItemsPerRow * buttonSize))) / (maxItemsPerRow + 1); //Between each column
        rCircContainer = new Rect(rCircX_padding, listSize.x * 0.04f, buttonSize, buttonSize);

        rCircImg_padding = buttonSize * 0.19f; // PADDING
        rCircImgContainer = new Rect(rCircContainer.x + rCircImg_padding, rCircContainer.y + rCircImg_padding,
                                     buttonSize * 0.62f, buttonSize * 0.62f);

        rCircLock_padding = buttonSize * 0.30f; //padding for locked items
        rCircLockContainer = new Rect(rCircContainer.x + rCircLock_padding, rCircContainer.y + rCircLock_padding,
                                       buttonSize * 0.4f, buttonSize * 0.4f);

        // One entry per short-row length from 1 to maxItemsPerRow - 1, indexed by length - 1. A
        // full row uses the normal left padding instead.
        rCircX_centerPadding = new float[maxItemsPerRow - 1];
        for (int i = 0; i < rCircX_centerPadding.Length; i++)
        {
            // Left x that centers i+1 buttons with i gaps between them. With width 500, button 80
            // and gap 16.67, one item starts at (500 - 80) / 2 = 210 and two items at (500 - 160 -
            // 16.67) / 2 = 161.67.
            rCircX_centerPadding[i] = (listSize.x - (buttonSize * (i + 1)) - (rCircX_padding * i)) / 2.0f;
        }

        lightOverlay = new Color(0.0f, 0.0f, 0.0f, 0.65f);
        darkOverlay = new Color(0.0f, 0.0f, 0.0f, 0.95f);
        whiteOverlay = new Color(1.0f, 1.0f, 1.0f, 0.8f);

        GroupTitleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        GroupTitleStyle.alignment = TextAnchor.MiddleCenter;
        // The size is fitted to a long sample string so that longer localized titles still fit the
        // header box.
        GroupTitleStyle.fontSize = GUIUtil.FontSizeCalc(GroupTitleStyle, "Equipment Long String Test",
                                                        new Vector2(rHeaderContainer.width, rHeaderContainer.height));

        btn_texture = Resources.Load("Textures/GUI/c_btn") as Texture2D;
        lockTex = Resources.Load("Textures/GUI/lock") as Texture2D;
        qMarkTex = Resources.Load("Textures/GUI/qMark") as Texture2D;

        // Titles and groups are indexed by casting 0..N-1 to GearGroup, so the enum values must
        // stay contiguous from zero.
        groupOptions = System.Enum.GetValues(typeof(GearGroup)).Length;
        groupHeaderTitles = new string[groupOptions];
        for (int i = 0; i < groupOptions; i++)
        {
            groupHeaderTitles[i] = Localizer.GetLocalString((GearGroup)i);
        }

        initGearData();
    }

    public override void DrawWindow()
    {
        GUI.depth = 5;
        Rect rCirc = new Rect(rCircContainer);
        Rect rCircImg = new Rect(rCircImgContainer);
        Rect rCircLock = new Rect(rCircLockContainer);
        
        Rect rHeader = new Rect(rHeaderContainer);

        //Fixes the issue where the scrollview won't update position due to NAN value
        if (float.IsNaN(scrollPosition.y))
        {
            scrollPosition.y = 0.0f;
        }

        if (desktopScrolling && scrollThumbEnabled)
        {
            scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect, scrollPosition.y, 1.0f, 0.0f, scrollMax);
        }
        // The scroll position is written back after the scrollbar so both inputs move the same
        // offset.
        scrollPosition = GUI.BeginScrollView(rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none);

        int ultiCounter = 1;
        int rowCounter = 1;
        for (int g = 0; g < groupOptions; g++)
        {
            GearGroup group = (GearGroup)g;
            List<GearItem> currGroup = GearGroupList[group];

            if(skippedGroups.Contains(group) || currGroup.Count == 0)
            {
                continue;
            }

            int numItemsInGroup = 0;
            foreach(GearItem skipCalcItem in currGroup)
            {
                if (!skipCalcItem.skipped)
                {
                    numItemsInGroup++;
                }
            }
            // A group whose items are all skipped is left out, as an empty one.
            if (numItemsInGroup == 0)
            {
                continue;
            }

            // Whole rows come from integer division and the remainder goes to a final row that is
            // centered, e.g. 7 items at 5 per row gives 1 full row and 2 items centered.
            int numOfRows = numItemsInGroup / maxItemsPerRow;
            int itemsInLastRow = numItemsInGroup % maxItemsPerRow;
            //Special case for less than one row, apply center padding
            if (numOfRows < 1)
            {
                SetCenterRowPadding(ref rCirc, ref rCircImg, ref rCircLock, itemsInLastRow);
            }

            //Group Header
            rHeader.y = rCirc.y - (rowSize.y * 0.03f);

            GUI.Label(rHeader, groupHeaderTitles[g], GroupTitleStyle);


            rCirc.y += rHeader.height;
            rCircImg.y += rHeader.height;
            rCircLock.y += rHeader.height;
            

            for (int i = 0; i < currGroup.Count; i++)
            {
                if (currGroup[i].skipped) //skip unavailable gear
                {
                    continue;
                }
                // Only buttons overlapping the visible band are drawn and clickable. Off-screen
                // items still advance the layout position below.
                if (rCirc.yMax >= scrollPosition.y && rCirc.yMin <= scrollPosition.y + rScrollFrame.height)
                {
                    if (currGroup[i].GlowImg != null) //show rare border
                    {
                        Color bC = GUI.color;
                        GUI.color = currGroup[i].GlowColor;
                        GUI.color = bC;
                    }

                    GUI.DrawTexture(rCirc, btn_texture);
                    GUI.DrawTexture(rCircImg, currGroup[i].Img.texture);

                    if (currGroup[i].hidden)
                    {
                        // Color is saved and restored so the overlay tint does not leak into later
                        // draws.
                        Color tempGUIcolor = GUI.color;

                        GUI.color = lightOverlay;
                        GUI.DrawTexture(rCirc, btn_texture);
                        GUI.color = darkOverlay;
                        GUI.DrawTexture(rCircImg, currGroup[i].Img.texture);
                        GUI.color = whiteOverlay;
                        GUI.DrawTexture(rCircLock, qMarkTex);
                        GUI.color = tempGUIcolor;
                    }
                    else if (!currGroup[i].unlocked)
                    {
                        Color tempGUIcolor = GUI.color;

                        GUI.color = lightOverlay;
                        GUI.DrawTexture(rCirc, btn_texture);
                        GUI.color = whiteOverlay;
                        GUI.DrawTexture(rCircLock, lockTex);
                        GUI.color = tempGUIcolor;
                    }
                    // A tap opens the popup only when nothing above depth 5 is taking input.
                    if (GUI.Button(rCirc, GUIContent.none, GUIStyle.none) && mainGUI.IsGUIinteractable(GUI.depth))
                    {
                        GearInfoPopup currentPopup = new GearInfoPopup(currGroup[i]);
                        ResourceManager.PopupViewController.ShowPopup(currentPopup, false);
                    }
                }
                ultiCounter++;
                rCirc.x = rCirc.xMax + rCircX_padding;
                rCircImg.x = rCirc.x + rCircImg_padding;
                rCircLock.x = rCirc.x + rCircLock_padding;

                // Once a row holds maxItemsPerRow items, layout wraps to a fresh left-aligned row.
                // It is centered only when it is the last, partial row.
                if (ultiCounter > maxItemsPerRow)
                {

                    ultiCounter = 1;
                    rowCounter++;
                    FreshRowPosition(ref rCirc, ref rCircImg, ref rCircLock);

                    if (rowCounter > numOfRows && itemsInLastRow > 0)
                    {
                        SetCenterRowPadding(ref rCirc, ref rCircImg, ref rCircLock, itemsInLastRow);
                    }

                }
            }
            // A group that ended mid-row is moved down a row so the next header does not overlap
            // it.
            if (ultiCounter != 1)
            {
                ultiCounter = 1;
                FreshRowPosition(ref rCirc, ref rCircImg, ref rCircLock);
            }
            rowCounter = 1;


        }

        //Final unlock progress calcs
        rHeader.y = rCirc.y;
        GUI.Label(rHeader, unlockProgressTxt, GroupTitleStyle);

        GUI.EndScrollView();

        if (scrollThumbEnabled && !desktopScrolling)
        {
            DrawScrollThumb();
        }

        // Restored after EndScrollView so the saved offset applies on the next frame's layout.
        if (savedScroll)
        {
            RestoreSavedScrollPosition();
        }
    }

    /// <summary>
    /// Returns the three rects to the left edge and moves them down one row, keeping image and lock
    /// offsets tied to the button.
    /// </summary>
    void FreshRowPosition(ref Rect circle, ref Rect img, ref Rect lockimg)
    {
        circle.x = rCircX_padding; //Set it at the left
        img.x = circle.x + rCircImg_padding; //img placement adjusted to circle
        lockimg.x = circle.x + rCircLock_padding; //unlock
        circle.y += rowSize.y; //Goes down next row
        img.y += rowSize.y; //img
        lockimg.y += rowSize.y; //unlock
    }

    /// <summary>
    /// rowLength must be between 1 and maxItemsPerRow - 1 to index the center table.
    /// </summary>
    void SetCenterRowPadding(ref Rect circle, ref Rect img, ref Rect lockimg, int rowLength)
    {
        circle.x = rCircX_centerPadding[rowLength - 1]; //Set it center
        img.x = circle.x + rCircImg_padding; //img placement adjusted to circle
        lockimg.x = circle.x + rCircLock_padding; //unlock
    }

    /// <summary>
    /// Every group must be built before updateSkipCalc, which reads the season groups' unlocked
    /// flags.
    /// </summary>
    void initGearData()
    {
        GearGroupList = new Dictionary<GearGroup, List<GearItem>>();
        List<GearItem> tempList = new List<GearItem>();

        //Armor
        for (int i = 0; i < GameData.ppsEquipmentLevels.Length; i++)
        {
            // Indices below the split are armor. The loop stops at the split, and the weapon loop
            // takes the rest.
            if (i < PPSGear.PPSArmorWeaponSplit)
            {
                tempList.Add(new GearItem(Struts.ItemType.Equipment, i));
            }
            else
                break;
        }
        GearGroupList.Add(GearGroup.Armor, tempList);

        //Weapons
        tempList = new List<GearItem>();
        for (int i = 0; i < GameData.ppsEquipmentLevels.Length; i++)
        {
            if (i >= PPSGear.PPSArmorWeaponSplit)
            {
                tempList.Add(new GearItem(Struts.ItemType.Equipment, i));
            }
        }
        GearGroupList.Add(GearGroup.Weapons, tempList);

        // Treasures

        tempList = new List<GearItem>();
        for (int i = 0; i < GameData.chestTreasures.Length; i++)
        {
            tempList.Add(new GearItem(Struts.ItemType.Treasure, i));
        }
        GearGroupList.Add(GearGroup.Treasures, tempList);

        // Season Holiday Items 


        //Lucky
        tempList = new List<GearItem>();
        foreach(SeasonalTreasure tId in SeasonalGear.SeasonLucky_Treasures)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalTreasure, (int)tId));
        }
        GearGroupList.Add(GearGroup.SeasonLucky, tempList);


        //Halloween
        tempList = new List<GearItem>();
        foreach (SeasonalTreasure tId in SeasonalGear.SeasonHalloween_Treasures)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalTreasure, (int)tId));
        }
        GearGroupList.Add(GearGroup.SeasonHalloween, tempList);


        //Harvest
        tempList = new List<GearItem>();
        foreach (SeasonalItem iId in SeasonalGear.SeasonHarvest_Items)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalItem, (int)iId));
        }
        foreach (SeasonalTreasure tId in SeasonalGear.SeasonHarvest_Treasures)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalTreasure, (int)tId));
        }
        GearGroupList.Add(GearGroup.SeasonHarvest, tempList);


        //Winter & NewYears
        tempList = new List<GearItem>();
        foreach (SeasonalItem iId in SeasonalGear.SeasonWinter_Items)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalItem, (int)iId));
        }
        foreach (SeasonalTreasure tId in SeasonalGear.SeasonWinter_Treasures)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalTreasure, (int)tId));
        }
        GearGroupList.Add(GearGroup.SeasonWinter, tempList);



        //Easter
        tempList = new List<GearItem>();
        foreach (SeasonalItem iId in SeasonalGear.SeasonEaster_Items)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalItem, (int)iId));
        }
        foreach (SeasonalTreasure tId in SeasonalGear.SeasonEaster_Treasures)
        {
            tempList.Add(new GearItem(Struts.ItemType.SeasonalTreasure, (int)tId));
        }
        // The egg hunt group also carries a boss item, so it counts toward that event's unlock
        // check and totals.
        tempList.Add(new GearItem(Struts.ItemType.Boss, 0)); //EXC Boss
        GearGroupList.Add(GearGroup.SeasonEggHunt, tempList);

        // Companions
        tempList = new List<GearItem>();
        for (int i = 0; i < GameData.ppsCompanionLevels.Length; i++)
        {
            tempList.Add(new GearItem(Struts.ItemType.Companion, i));
        }
        GearGroupList.Add(GearGroup.Companions, tempList);

        // Biome items, a group per biome in the Biomes order
        foreach (Biomes biome in System.Enum.GetValues(typeof(Biomes)))
        {
            tempList = new List<GearItem>();
            foreach (int index in PPSBiomeItems.GetIntIndexesForBiome(biome))
            {
                tempList.Add(new GearItem(Struts.ItemType.BiomeSpecific, index));
            }
            GearGroupList.Add(GearGroup.BiomePlain + (int)biome, tempList);
        }

        // The groups with nothing of their own here stay empty (not drawn)
        foreach (GearGroup group in System.Enum.GetValues(typeof(GearGroup)))
        {
            if (!GearGroupList.ContainsKey(group))
            {
                GearGroupList.Add(group, new List<GearItem>());
            }
        }

        updateSkipCalc();
        updateViewCalc();

    }

    /// <summary>
    /// Items are refreshed first because the skip check reads their unlocked flags. Progress
    /// follows because it ignores skipped groups.
    /// </summary>
    public override void updateData()
    {
        //Updates data only, does not recalc scroll stuff
        //Data update
        for (int i = 0; i < groupOptions; i++)
        {
            foreach (GearItem gearItem in GearGroupList[(GearGroup)i])
            {
                gearItem.UpdateItem();
            }
        }
        updateSkipCalc();
        updateProgressText();
        updateViewCalc();
    }

    /// <summary>
    /// Only groups currently shown are counted, so the total grows as groups are revealed. Each
    /// item may report more than one unlock.
    /// </summary>
    void updateProgressText()
    {
        int numUnlocked = 0;
        int numUnlockable = 0;
        for (int i = 0; i < groupOptions; i++)
        {
            GearGroup group = (GearGroup)i;
            List<GearItem> currGroup = GearGroupList[group];

            if (skippedGroups.Contains(group) || currGroup.Count == 0)
            {
                continue;
            }

            foreach (GearItem item in currGroup)
            {
                numUnlocked += item.GetNumUnlocked();
                numUnlockable += item.GetNumUnlockable();
            }
        }
        unlockProgressTxt = numUnlocked.ToString() + " / " + numUnlockable.ToString() + " unlocked";

    }

    /// <summary>
    /// Rebuilt from scratch on every call, so a group hidden earlier reappears once its condition
    /// is met.
    /// </summary>
    void updateSkipCalc()
    {
        skippedGroups = new List<GearGroup>();

        //Biome Gear - Activity Progression Calc
        if(PrestigeController.Level < 1)
        {
            if (!GameData.biomesUnlocked[1])
            {
                skippedGroups.Add(GearGroup.BiomeDesert);
            }
            if (!GameData.biomesUnlocked[2])
            {
                skippedGroups.Add(GearGroup.BiomeTundra);
            }
            if (!GameData.biomesUnlocked[3])
            {
                skippedGroups.Add(GearGroup.BiomeCave);
            }
            if (!GameData.biomesUnlocked[4])
            {
                skippedGroups.Add(GearGroup.BiomeNether);
            }
            if (!GameData.biomesUnlocked[5])
            {
                skippedGroups.Add(GearGroup.BiomeMesa);
            }
            if (!GameData.biomesUnlocked[6])
            {
                skippedGroups.Add(GearGroup.BiomeJungle);
            }
            if (!GameData.biomesUnlocked[7])
            {
                skippedGroups.Add(GearGroup.BiomeOcean);
            }
            if (!GameData.biomesUnlocked[8])
            {
                skippedGroups.Add(GearGroup.BiomeMoon);
            }
        }

        //Treasure - Has Treasure Calc
        bool hasTreasure = false;

        
        for (int i = 0; i < GameData.chestTreasures.Length; i++)
        {
            if (GameData.chestTreasures[i])
            {
                hasTreasure = true;
            }
        }

        // Treasures show once any chest treasure flag is set.
        if (!hasTreasure)
        {
            skippedGroups.Add(GearGroup.Treasures);
        }



        //Season & Companion - All locked calc per event

        //Harvest
        hasTreasure = false;
        foreach(GearItem item in GearGroupList[GearGroup.SeasonHarvest])
        {
            if(item.unlocked)
            {
                hasTreasure = true; //re-use var
            }
        }
        // An event group shows while its event is active, or afterwards if anything in it was
        // unlocked.
        if(!hasTreasure && GameData.ACTIVE_SEASON != SpecialEvent.Harvest)
        {
            skippedGroups.Add(GearGroup.SeasonHarvest);
        }

        //Winter
        hasTreasure = false;
        foreach (GearItem item in GearGroupList[GearGroup.SeasonWinter])
        {
            if (item.unlocked)
            {
                hasTreasure = true; //re-use var
            }
        }
        // Winter items share one group for both the winter and new year events.
        if (!hasTreasure && GameData.ACTIVE_SEASON != SpecialEvent.Winter && GameData.ACTIVE_SEASON != SpecialEvent.NewYear )
        {
            skippedGroups.Add(GearGroup.SeasonWinter);
        }

        //Halloween
        hasTreasure = false;
        foreach (GearItem item in GearGroupList[GearGroup.SeasonHalloween])
        {
            if (item.unlocked)
            {
                hasTreasure = true; //re-use var
            }
        }
        if (!hasTreasure && GameData.ACTIVE_SEASON != SpecialEvent.Halloween)
        {
            skippedGroups.Add(GearGroup.SeasonHalloween);
        }

        //Lucky
        hasTreasure = false;
        foreach (GearItem item in GearGroupList[GearGroup.SeasonLucky])
        {
            if (item.unlocked)
            {
                hasTreasure = true; //re-use var
            }
        }
        if (!hasTreasure && GameData.ACTIVE_SEASON != SpecialEvent.Lucky)
        {
            skippedGroups.Add(GearGroup.SeasonLucky);
        }

        //Easter
        hasTreasure = false;
        foreach (GearItem item in GearGroupList[GearGroup.SeasonEggHunt])
        {
            if (item.unlocked)
            {
                hasTreasure = true; //re-use var
            }
        }
        if (!hasTreasure && GameData.ACTIVE_SEASON != SpecialEvent.Easter)
        {
            skippedGroups.Add(GearGroup.SeasonEggHunt);
        }

        // Companions - Has Treasure Calc
        hasTreasure = false;

        for (int i = 0; i < GameData.ppsCompanionLevels.Length; i++)
        {
            if (GameData.ppsCompanionLevels[i] > 0)
            {
                hasTreasure = true;
            }
        }

        // Companions show once any companion level is above zero.
        if (!hasTreasure)
        {
            skippedGroups.Add(GearGroup.Companions);
        }
    }


    void updateViewCalc()
    {
    }
}
