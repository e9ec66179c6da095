/*
 * Fills a mythical-item detail popup: icon, localized name with a level suffix, description, and a
 * sub-description. The sub-description substitutes the parameter value into a localized template
 * and then adds a PPS line. AssignItem sets the definition that UpdateView reads, so it must run
 * first. The IsInventoryPopup flag selects the owned level; otherwise the popup describes the next
 * level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

using TMPro;

public class UIMythicalBlockPopup : UIScreenManager.UIScreen
{

    public Image iconImage;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descriptionText;
    public TextMeshProUGUI subDescriptionText;

    [NonSerialized] public bool IsInventoryPopup = false;

    private MythicalItemDefinition m_itemType;

    public override void Show()
    {
        base.Show();
        AudioManager.Play(ResourceManager.AudioLabel.DetailPopup, 0);
    }

    public void AssignItem( GearStoreItem gi )
    {
            
        // The store item's index is cast straight to the enum, so it must match an entry in
        // MythicalItemDefinitions.
        MythicalPPSItemType mtype = (MythicalPPSItemType)gi.itemIndex;
        MythicalItemDefinition mi = MythicalBlockController.MythicalItemDefinitions[ mtype ];
        m_itemType = mi;

        UpdateView();
    }

    public void UpdateView()
    {

        iconImage.sprite = m_itemType.Icon;

        nameText.text = Localizer.GetLocalString( m_itemType.Type );

        // Inventory appends the owned level only from 2 upward. Levels 0 and 1 show the bare name,
        // while level 3 shows "Name 3".
        if( IsInventoryPopup )
        {
            if (MythicalBlockController.MythicalItemDefinitions[m_itemType.Type].playerData.Level != 0 && MythicalBlockController.MythicalItemDefinitions[m_itemType.Type].playerData.Level != 1)
            {
                nameText.text += " " + MythicalBlockController.MythicalItemDefinitions[m_itemType.Type].playerData.Level;
            }
        }
        else
        {
            // The store view appends the next level unless that level is 1. Owned level 0 shows
            // the bare name, while owned level 2 shows "Name 3".
            if (MythicalBlockController.MythicalItemDefinitions[m_itemType.Type].playerData.Level + 1 != 1)
            {
                nameText.text += " " + (MythicalBlockController.MythicalItemDefinitions[m_itemType.Type].playerData.Level + 1);
            }
        }
        

        descriptionText.text = ScriptLocalization.Get( m_itemType.DescriptionTermKey );

        string deltaString = ScriptLocalization.Get( m_itemType.DeltaTermKey );

        var paramValues = IsInventoryPopup
            ? m_itemType.GetParamValuesOfLevel( MythicalBlockController.MythicalItemDefinitions[ m_itemType.Type ].playerData.Level )
            : m_itemType.GetParamValuesOfLevel( MythicalBlockController.MythicalItemDefinitions[ m_itemType.Type ].playerData.Level + 1 );

        string paramStringValue = string.Empty;
        string subDescriptionString = ScriptLocalization.Get( MythicalBlockController.MythicalItemDefinitions[ m_itemType.Type ].DeltaTermKey );
        // Only Float and Integer deltas produce a value; any other delta type leaves
        // paramStringValue empty.
        if(paramValues.TypeOfDelta == MythicalDeltaEnumStruct.Float)
        {
            paramStringValue = paramValues.FloatDelta.ToString();
        }
        else
        if(paramValues.TypeOfDelta == MythicalDeltaEnumStruct.Integer)
        {
            paramStringValue = paramValues.IntDelta.ToString();
        }

        // The placeholder has the form {[ParamKey]}. With ParamKey "X" and an integer delta of 5,
        // "{[X]}" in the template becomes "5".
        subDescriptionString = subDescriptionString.Replace( "{[" + MythicalBlockController.MythicalItemDefinitions[ m_itemType.Type ].ParamKey + "]}", paramStringValue );

        subDescriptionString += "\n";

        // The PPS line follows the same split as the name: current output for the inventory, and
        // the gain from the next level, with a plus sign, for the store.
        if( IsInventoryPopup )
        {
            double ppsForItem = MythicalBlockController.GetPPSForMythicalItem( m_itemType.Type, m_itemType.playerData.Level );
            subDescriptionString += GUIUtil.SuffixifyDouble( ppsForItem ) + " PPS";
        }
        else
        {
            double additionalPPS = MythicalBlockController.GetAdditionalPPSForMythicalItemNextLevel( m_itemType.Type, m_itemType.playerData.Level + 1 );
            subDescriptionString += "+" + GUIUtil.SuffixifyDouble( additionalPPS ) + " PPS";
        }

        subDescriptionText.text = subDescriptionString;
    }
}
