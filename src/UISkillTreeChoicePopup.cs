/*
 * Passes the player's skill-tree choice to a caller-supplied delegate and removes the popup;
 * SetCallback must run before any button click, because each click invokes the stored delegate
 * unchecked.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISkillTreeChoicePopup : UIScreenManager.UIScreen
{
    Action<SkillTree> callback;

    public void SetCallback(Action<SkillTree> buttonChoice)
    {
        this.callback = buttonChoice;
    }

    public void OnPlayerButtonClick()
    {
        callback(SkillTree.Player);
        RemoveSelf();
    }

    public void OnChestButtonClick()
    {
        callback(SkillTree.Chest);
        RemoveSelf();
    }

    public void OnIdleButtonClick()
    {
        callback(SkillTree.Idle);
        RemoveSelf();
    }
}
