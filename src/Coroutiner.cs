using UnityEngine;
using System.Collections;
 
 
public class Coroutiner {
 
 //Will provide a Coroutine using the StartCoroutine call (which will have DestroyWhenComplete attached)
    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        // Each call creates a new GameObject as the host, because a static class cannot start
        // coroutines itself.
        GameObject go = new GameObject("Coroutiner");
        CoroutinerInstance ci = go.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
        return ci.ProcessWork(iterationResult);
    }
}

//CoroutinerInstance will be a MonoBehaviour and can access StartCoroutine...
public class CoroutinerInstance : MonoBehaviour {
 
    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
        return StartCoroutine(DestroyWhenComplete(iterationResult));
    }

    //to destroy the game object used as container for the routine instance after completion of routine
    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
        // Waits for the wrapped routine to finish so the host object is removed only afterwards.
        yield return StartCoroutine(iterationResult);
        // If the routine never ends, the host object is never destroyed.
        Destroy(gameObject);
    }
}
