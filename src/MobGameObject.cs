/*
 * A summoned mob moves in a straight line from a randomly picked lane start to that lane's end
 * over MobData.Duration seconds, while Update turns left clicks that raycast onto its own collider
 * into MobClick taps. Taps lower its health until EndMobAndAward kills it. m_ended lets either the
 * escape or the kill run, never both, and only once. OnDestroy reports the object to
 * MobData.CleanUpMob however it was removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A summoned mob crossing the view. MobData.Summon sets its data and lanes; it runs its lane over
/// MobData.Duration, takes taps (a pickaxe it is weak against kills it at once) and, when killed,
/// gives its award and, for the discovery mob, opens the discovery wheel. A mob that reaches the
/// end of its lane leaves with nothing.
/// </summary>
public class MobGameObject : MonoBehaviour
{
    /// <summary>
    /// These fields are filled by the summoner after instantiation and must be set before Start
    /// runs; Start reads MobDataToUse and both position arrays without null checks.
    /// </summary>
    [NonSerialized] public MobData MobDataToUse;
    [NonSerialized] public List<Pickaxe> PickaxesWeakAgainst;
    [NonSerialized] public Vector3[] startPositionRanges;
    [NonSerialized] public Vector3[] endPositionRanges;
    [NonSerialized] public Vector3[] StartRotationAngles;

    private Vector3 m_startPosition;
    private Vector3 m_endPosition;
    private float m_elapsed;
    private int m_health;
    private bool m_ended;
    private SpriteRenderer m_renderer;

    void Start()
    {
        int lane = UnityEngine.Random.Range(0, startPositionRanges.Length);
        m_startPosition = startPositionRanges[lane];
        // The end index is clamped, so an end array shorter than the start array sends the extra
        // lanes to its last entry.
        m_endPosition = endPositionRanges[Mathf.Min(lane, endPositionRanges.Length - 1)];
        transform.position = m_startPosition;
        if (StartRotationAngles != null && lane < StartRotationAngles.Length)
            transform.eulerAngles = StartRotationAngles[lane];

        // At least one tap is needed even when TotalTapHealth is zero or negative.
        m_health = Mathf.Max(1, MobDataToUse.TotalTapHealth);

        m_renderer = GetComponent<SpriteRenderer>();
        if (m_renderer != null)
        {
            if (MobDataToUse.MobDefaultTexture != null && MobDataToUse.MobDefaultTexture.Length > 0)
                m_renderer.sprite = MobDataToUse.MobDefaultTexture[0];
            m_renderer.color = MobDataToUse.DefaultColor;
        }

        PlayRandom(MobDataToUse.IntroEffect);
    }

    void Update()
    {
        if (m_ended)
            return;

        if (Input.GetMouseButtonDown(0) && Camera.main != null)
        {
            RaycastHit hit;
            // This is a 3D physics raycast, so the mob needs a 3D collider, and the hit must be
            // this object within 100 units.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f) && hit.collider.gameObject == gameObject)
            {
                MobClick();
                // If that tap killed the mob, moving it and the escape check are skipped for the
                // rest of this frame.
                if (m_ended)
                    return;
            }
        }

        m_elapsed += Time.deltaTime;
        // A Duration of zero or less gives t = 1, so the mob escapes on its first frame; with
        // Duration 4 and 2 seconds elapsed, t is 0.5 and the mob is halfway along.
        float t = MobDataToUse.Duration > 0f ? Mathf.Clamp01(m_elapsed / MobDataToUse.Duration) : 1f;
        transform.position = Vector3.Lerp(m_startPosition, m_endPosition, t);
        if (MobDataToUse.ShouldRotate)
            transform.Rotate(0f, 0f, MobDataToUse.SpinSpeed * Time.deltaTime);

        if (t >= 1f)
        {
            // Got away: no award.
            m_ended = true;
            if (MobDataToUse.FailEffect != null)
                AudioManager.Play(MobDataToUse.FailEffect);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// One tap on the mob.
    /// </summary>
    public void MobClick()
    {
        if (m_ended)
            return;

        bool weak = PickaxesWeakAgainst != null && PickaxesWeakAgainst.Contains(PickaxeController.ActivePickaxe);
        // A pickaxe it is weak against sets health straight to zero; otherwise health 3 goes to 2,
        // then 1, and the third tap kills.
        m_health = weak ? 0 : m_health - 1;

        if (m_health > 0)
        {
            PlayRandom(MobDataToUse.HitEffects);
            if (m_renderer != null)
                m_renderer.color = MobDataToUse.HitColor;
            return;
        }

        EndMobAndAward(new Vector2(transform.position.x, transform.position.y), 0);
    }

    /// <summary>
    /// Kills the mob and gives its award, with bonusAdder more of each block.
    /// </summary>
    public void EndMobAndAward(Vector2 position, int bonusAdder)
    {
        // Repeated calls, including a tap after the escape has begun, return here, so the award is
        // given at most once.
        if (m_ended)
            return;
        m_ended = true;

        if (MobDataToUse.ShouldAwardCurrency && MobDataToUse.BlockTypeAward != null)
        {
            foreach (BlockIndexQuantityMap award in MobDataToUse.BlockTypeAward)
            {
                // Quantity 3 with bonusAdder 2 adds 5 blocks; the drop animation shows at most
                // five icons whatever the quantity.
                int quantity = award.Quantity + bonusAdder;
                GameData.AddBlockToInventory(award.BlockIndex, quantity);
                MobControllerNew.BlockDropAnimation(award.BlockIndex, quantity, position);
            }
        }

        if (MobDataToUse.DeathEffect != null)
            AudioManager.Play(MobDataToUse.DeathEffect);
        if (MobDataToUse.EndExplosionEffect != null)
            AudioManager.Play(MobDataToUse.EndExplosionEffect);

        if (MobDataToUse.EndEffect != null)
        {
            GameObject endEffect = Instantiate(MobDataToUse.EndEffect);
            // With SpawnEndEffectAtHit the effect takes the given x and y with the mob's own z;
            // the copy is destroyed after 3 seconds.
            endEffect.transform.position = MobDataToUse.SpawnEndEffectAtHit ? new Vector3(position.x, position.y, transform.position.z) : transform.position;
            Destroy(endEffect, 3f);
        }

        if (MobDataToUse.MobType == MobType.Discovery)
        {
            DiscoveryController.OnPlayerDiscovery();
        }

        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Runs on every removal path, kill or escape alike, as long as MobDataToUse was set.
        if (MobDataToUse != null)
            MobDataToUse.CleanUpMob(gameObject);
    }

    void PlayRandom(AudioClip[] clips)
    {
        // A null or empty array plays nothing.
        if (clips != null && clips.Length > 0)
            AudioManager.Play(clips[UnityEngine.Random.Range(0, clips.Length)]);
    }
}
