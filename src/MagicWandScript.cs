/*
 * Gives the magic wand a random power each time the pickaxe power becomes active. The gem spins
 * up, a sound starts, and a weighted roll picks one power object to enable. Power1 enchants the
 * next block and adds a block bonus until that block changes, and Power3 turns on instant block
 * breaking. On End the gem spins down, instant breaking is turned off and every power object is
 * disabled.
 */
using UnityEngine;
using System.Collections;

public class MagicWandScript : MonoBehaviour 
{
	public MagicWandPowerWeights[] PowerWeights;

    public RotateOverTime GemRotationScript;

    public AudioClip EnchantLoopClip;
    public AudioClip SpinUp;
    public AudioClip SpinDown;

    /// <summary>
    /// These are static, so all wand instances share them and each holds the last source acquired.
    /// </summary>
    private static AudioSource InterruptableAudioSourceEnchant;
    private static AudioSource InterruptableAudioSourceSpinUp;

    [System.Serializable]
    public struct MagicWandPowerWeights
    {
        public GameObject PowerGameObject;

        public int Weight;
    }

    private void Start()
	{
		PickaxePowerController.PickaxePowerEvent += CheckPickaxePowerState; 
	}
	
	private void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPickaxePowerState;
	}

    private void CheckPickaxePowerState(PickaxePowerController.PowerState pState)
    {
        if (pState == PickaxePowerController.PowerState.Active)
        {
            StartCoroutine(ActivatePowerEvent());
        }
        else if (pState == PickaxePowerController.PowerState.End)
        {
            CleanUpPowerEvent();
        } 
    }
	
    private void CleanUpPowerEvent()
    {
        // The spin-up source goes back to the manager only if one was acquired.
        if(InterruptableAudioSourceSpinUp != null)
        {
            AudioManager.ReturnInterruptableAudioSource(InterruptableAudioSourceSpinUp);
        }

        PickaxePowerController.SetInstantBlockBreakSetting(false);

        AudioManager.Play(SpinDown, 0f);

        // Slows the gem from 2000 to 20 over two seconds, the reverse of the one-second spin-up.
        LeanTween.value(2000f, 20f, 2f).setOnUpdate((float value) =>
        {
            GemRotationScript.rotatePerSecond = new Vector3(0f, value, 0f);
        });

        foreach(MagicWandScript.MagicWandPowerWeights wandPowerWeight in PowerWeights)
        {
            wandPowerWeight.PowerGameObject.SetActive(false);
        }     
    }

    private IEnumerator ActivatePowerEvent()
    {
        LeanTween.value(20f, 2000f, 1f).setOnUpdate((float value) =>
        {
            GemRotationScript.rotatePerSecond = new Vector3(0f, value, 0f);
        });

        // The manager may have no free source, so each use of it is null-checked.
        InterruptableAudioSourceSpinUp = AudioManager.GetInterruptableAudioSource();

        if(InterruptableAudioSourceSpinUp != null)
        {
            InterruptableAudioSourceSpinUp.clip = SpinUp;
            InterruptableAudioSourceSpinUp.Play();
        }

        GameObject randomPower = RollRandomPower();

        if (randomPower != null)
        {
            randomPower.SetActive(true);

            // Powers are recognised by object name; any other pick is only enabled.
            if(randomPower.name == "Power1")
            {
                InterruptableAudioSourceEnchant = AudioManager.GetInterruptableAudioSource();

                if(InterruptableAudioSourceEnchant != null)
                {
                    InterruptableAudioSourceEnchant.clip = EnchantLoopClip;
                    InterruptableAudioSourceEnchant.loop = true;
                    InterruptableAudioSourceEnchant.Play();
                }

                // The enchant and its stat bonus apply only after two seconds of the enchant loop.
                yield return new WaitForSeconds(2f);

                (AbilityController.AbilityCollection[AbilityType.EnchantSpell] as EnchantSpell).IsCurrentlyEnchanted = true;

                StatController.UpdatePlayerStat(Stat.BlockAdder, Pickaxe.MagicWand, 5f);

                // Subscribing here makes the next block change end the enchant.
                BlockLevelManager.Instance.BlockChange += DestroyOnBlockBreak;
            }
            else if (randomPower.name == "Power3")
            {
                PickaxePowerController.SetInstantBlockBreakSetting(true);
            }
        }
    }

    private void DestroyOnBlockBreak()
    {
        // Unsubscribes first so the handler runs once per enchant.
        BlockLevelManager.Instance.BlockChange -= DestroyOnBlockBreak;

        (AbilityController.AbilityCollection[AbilityType.EnchantSpell] as EnchantSpell).IsCurrentlyEnchanted = false;

        // Removes the bonus that was added under the same stat and MagicWand key.
        StatController.RemoveStatModifier(Stat.BlockAdder, Pickaxe.MagicWand);

        if (InterruptableAudioSourceEnchant != null)
        {
            AudioManager.ReturnInterruptableAudioSource(InterruptableAudioSourceEnchant);
        }

        AudioManager.Play(ResourceManager.AudioLabel.EnchantBlockBreak);

        PickaxePowerController.CurrentDuration = 0f;
    }

    /// <summary>
    /// Makes a weighted pick. With weights 1, 3 and 6 the total is 10, and a roll of 2 fails the
    /// first entry (2 ≥ 1), drops to 1 and lands on the second. An empty array returns null.
    /// </summary>
    private GameObject RollRandomPower()
    {
        int weightTotals = 0;

        GameObject selection = null;

        foreach (MagicWandScript.MagicWandPowerWeights s in PowerWeights)
        {
            weightTotals += s.Weight;
        }

        int rand = ResourceManager.rand.Next(0, weightTotals);

        foreach (MagicWandScript.MagicWandPowerWeights s in PowerWeights)
        {
            if (rand < s.Weight)
            {
                selection = s.PowerGameObject;
                break;
            }

            rand -= s.Weight;
        }

        return selection;
    }
}
