/*
 * Once IntroAnimationComplete is called, plays a drink sound, then after one second plays a second
 * sound, swaps the full bottle for the empty one and destroys the object five seconds later.
 */
using System.Collections;
using UnityEngine;

public class Potion : MonoBehaviour
{
    public AudioClip InitialDrinkSound;
    public Transform EmptyBottle;
    public Transform FullBottle;

    void DrinkPotion()
    {
        AudioManager.Play(InitialDrinkSound, .3f);

        StartCoroutine(ThrowPotion());
    }

    IEnumerator ThrowPotion()
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Play(ResourceManager.AudioLabel.CritActivate, .25f);
        EmptyBottle.gameObject.SetActive(true);
        FullBottle.gameObject.SetActive(false);
        Destroy(gameObject, 5f);
    }

    public void IntroAnimationComplete()
    {
        DrinkPotion();
    }
}
