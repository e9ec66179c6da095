/*
 * On every touch or swing pick event, rolls a random number. With a 5% chance it hits the block
 * level with -1, plays a piano sound and starts a timed black-and-white camera effect. Handlers
 * are added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class BWPickaxeEffect : MonoBehaviour
{

    public AudioSource AudioSource;
    public AudioClip PianoDun;

    public float TimeOfGrayScaleFading = 2.0f;
    public float TimeOfGrayScaleFadingOut = 1.0f;
    public float BWDuration = 10;

    private double instantBreakChanceRoll;
    private const float BW_CHANCE_INSTANTBREAK = 0.05f;

    void Start()
    {
        GameData.TouchPickEvent += new System.Action<double, string, bool, double>(CheckPickEvent);
        GameData.SwingPickEvent += new System.Action<double, string, bool, double>(CheckPickEvent);
    }

    private void CheckPickEvent(double picks, string picksStr, bool critical, double blkDmg)
    {

        // NextDouble returns a value in [0, 1), so rolls up to 0.05 trigger the effect, about one
        // pick in twenty.
        instantBreakChanceRoll = ResourceManager.rand.NextDouble();
        if (instantBreakChanceRoll <= BW_CHANCE_INSTANTBREAK)
        {
            BlockLevelManager.Instance.BlockLevelHit(-1.0f, false);
            InitBWEffect();
        }
    }

    private void InitBWEffect()
    {
        AudioSource.PlayOneShot(PianoDun);
        CameraEffect.Instance.BlackAndWhite(TimeOfGrayScaleFading, BWDuration, TimeOfGrayScaleFadingOut);
    }

    private void OnDestroy()
    {
        // A newly built delegate still removes the handler, because delegates for the same method
        // on the same instance compare equal.
        GameData.TouchPickEvent -= new System.Action<double, string, bool, double>(CheckPickEvent);
        GameData.SwingPickEvent -= new System.Action<double, string, bool, double>(CheckPickEvent);
    }
}
