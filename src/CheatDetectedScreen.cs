/*
 * Quits the application about three seconds after the screen wakes. It arms four separate paths:
 * an Invoke, a WaitForSeconds coroutine, a coroutine polling Time.time, and a wall-clock check in
 * Update. Whichever path fires first calls Application.Quit.
 */
using UnityEngine;
using System.Collections;

public class CheatDetectedScreen : UIScreenManager.UIScreen {

    private System.DateTime dt;

    void Awake()
    {
        Invoke("ShutdownGame", 3f);
        StartCoroutine(WaitSecondsShutdownGame());
        StartCoroutine(WaitShutdownGame());
        // DateTime.Now reads the system clock, so the Update check does not depend on Unity's game
        // time.
        dt = System.DateTime.Now;
    }

    void Update()
    {
        System.DateTime n = System.DateTime.Now;
        if ((n - dt).TotalSeconds > 3)
        {
            ShutdownGame();
        }
    }

    IEnumerator WaitSecondsShutdownGame()
    {
        yield return new WaitForSeconds(3f);
        ShutdownGame();
    }

    IEnumerator WaitShutdownGame() {
         CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat timeCheckt = Time.time;
         while (Time.time - (float)timeCheckt < 3f) {
             yield return null;
        }
         ShutdownGame();
    }

    private void ShutdownGame()
    {
        Application.Quit();
    }
}
