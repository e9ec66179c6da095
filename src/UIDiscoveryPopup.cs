using System.Collections;
using UnityEngine;

/// <summary>
/// The "UIDiscoveryPopup" screen: the prize wheel shown after catching the discovery mob. Each
/// slice rolls its reward when the screen shows; Spin turns the wheel onto one slice at random and
/// awards it, then the screen closes.
/// </summary>
public class UIDiscoveryPopup : UIScreenManager.UIScreen
{
    private const float SPIN_TIME = 3f;
    private const float CLOSE_DELAY = 1.5f;

    public PieSliceAwardCategory[] slices;
    /// <summary>
    /// One item per slice; missing ones are cloned from the first.
    /// </summary>
    public UIPieSliceRewardItem[] sliceItems;
    public RectTransform wheel;

    private bool m_spinning;

    public override void Show()
    {
        base.Show();

        if (sliceItems.Length < slices.Length)
        {
            UIPieSliceRewardItem[] items = new UIPieSliceRewardItem[slices.Length];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = i < sliceItems.Length ? sliceItems[i] : Instantiate(sliceItems[0], sliceItems[0].transform.parent);
            }
            sliceItems = items;
        }

        for (int i = 0; i < slices.Length; i++)
        {
            slices[i].RollReward();
            slices[i].DrawReward(sliceItems[i].gameObject);
        }

        m_spinning = false;
        AudioManager.Play(ResourceManager.AudioLabel.DetailPopup);
    }

    public void Spin()
    {
        if (m_spinning)
            return;
        m_spinning = true;

        int sliceIndex = Random.Range(0, slices.Length);
        StartCoroutine(SpinRoutine(sliceIndex));
    }

    IEnumerator SpinRoutine(int sliceIndex)
    {
        // Three full turns, ending with the chosen slice at the top.
        float sliceAngle = 360f / slices.Length;
        float endAngle = 3 * 360f + sliceIndex * sliceAngle;
        float elapsed = 0f;
        while (elapsed < SPIN_TIME)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / SPIN_TIME);
            // Eases out so the wheel slows onto the slice.
            float angle = endAngle * (1f - (1f - t) * (1f - t));
            if (wheel != null)
                wheel.localEulerAngles = new Vector3(0f, 0f, angle);
            yield return null;
        }

        slices[sliceIndex].AwardReward();

        yield return new WaitForSeconds(CLOSE_DELAY);
        RemoveSelf();
    }
}
