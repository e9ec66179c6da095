using UnityEngine;

/// <summary>
/// The spawned boss (on the root or a child of BossData.BossPrefab). StartBoss starts the fight
/// and its intro chat: every tap takes one of the boss's BossData.Health hits; beaten, the win
/// counts in BossData.BossRecord (the first also ends the boss tutorial); beaten or out of
/// BossData.TimeLimit, it reports to BossControllerNew.FinishBoss, which removes it. Chat boxes
/// open under UIParent while it fights.
/// </summary>
public class BossScript : MonoBehaviour
{
    public GameObject UIParent;

    public BossData BossDataObj { get; private set; }

    public bool Success { get; private set; }

    public int HealthRemaining { get; private set; }

    private float m_timeRemaining;
    private bool m_fighting;

    public void StartBoss(BossData data)
    {
        BossDataObj = data;
        Success = false;
        HealthRemaining = Mathf.Max(1, data.Health);
        m_timeRemaining = data.TimeLimit;
        m_fighting = true;

        if (!string.IsNullOrEmpty(data.IntroChat) && ChatBoxController.instance != null)
        {
            ChatBoxController.PlayChat(data.IntroChat);
        }
    }

    void Update()
    {
        if (!m_fighting)
        {
            return;
        }

        // The boss fills the view: any tap lands on it.
        if (Input.GetMouseButtonDown(0))
        {
            BossHit();
        }

        if (m_fighting && BossDataObj.TimeLimit > 0f)
        {
            m_timeRemaining -= Time.deltaTime;
            if (m_timeRemaining <= 0f)
            {
                EndBoss(false);
            }
        }
    }

    /// <summary>
    /// One tap on the boss.
    /// </summary>
    public void BossHit()
    {
        if (!m_fighting)
        {
            return;
        }

        HealthRemaining--;
        if (HealthRemaining <= 0)
        {
            EndBoss(true);
        }
    }

    private void EndBoss(bool success)
    {
        m_fighting = false;
        Success = success;
        if (success)
        {
            RecordsController.IncrementRecord(BossDataObj.BossRecord);
            // The first win ends the boss tutorial (its smaller block requirement).
            TutorialController.DisableTutorial(TutorialType.FTE10_boss);
        }
        BossControllerNew.Instance.FinishBoss(this);
    }
}
