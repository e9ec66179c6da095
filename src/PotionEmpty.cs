/*
 * Animates a thrown, spinning potion bottle. Each time it is enabled it is placed at a fixed point
 * and pushed with the configured force. Until it hits something, Update spins it with a random
 * torque and eases its scale toward targetScale. Trigger contacts play a break sound once on the
 * floor quad, or a hit sound for a differently named collider, with repeats held off by a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class PotionEmpty : MonoBehaviour
{
    public AudioClip GlassHitSound;
    public AudioClip GlassBreakSound;
    public float xForce;
    public float yForce;
    public float zForce;

    public float targetScale;
    public float shrinkSpeed;

    private Vector3 randomRotation;

    public float AudioThresholdValue = 0.001f;
    private bool AudioBreakThreshold;

    private bool hasBroken;
    private bool hasHit;
    private string colliderName;

    private Rigidbody potionRigidBody;

    private void Awake()
    {
        potionRigidBody = transform.GetComponent<Rigidbody>();
    }

    // Use this for initialization
    void Start()
    {
        randomRotation = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(-100f, 100f));
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasHit)
        {
            potionRigidBody.AddTorque(randomRotation);
            // Each frame closes a deltaTime * shrinkSpeed fraction of the remaining gap: at 0.02 s
            // per frame and shrinkSpeed 5, that is 10%.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(targetScale, targetScale, targetScale), Time.deltaTime * shrinkSpeed);
        }
    }

    /// <summary>
    /// Unity runs Awake before OnEnable, so the Rigidbody is already cached when it is used here.
    /// </summary>
    private void OnEnable()
    {
        transform.position = new Vector3(2.31f, -1.53f, -5.51f);
        potionRigidBody.isKinematic = false;
        potionRigidBody.AddForce(new Vector3(xForce, yForce, zForce));
    }

    void OnTriggerEnter(Collider colider)
    {
        if (hasBroken)
        {
            return;
        }

        if (colider.name == "Quad_Floor")
        {
            hasBroken = true;
            AudioManager.Play(GlassBreakSound);
        }
        else if (colliderName != colider.name && !AudioBreakThreshold)
        {
            colliderName = colider.name;

            hasHit = true;
            AudioManager.Play(GlassHitSound);

            AudioBreakThreshold = true;
            StartCoroutine(DelayResetAudio());
        }
    }

    IEnumerator DelayResetAudio()
    {
        yield return new WaitForSeconds(AudioThresholdValue);
        AudioBreakThreshold = false;
    }
}
