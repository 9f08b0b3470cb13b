using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this function is responsible for getting rid of the instantiated object over game we set, gives us a garbage collect option.
/// </summary>
public class DestroyOverTime : MonoBehaviour
{
    public float DestroyTimer;

    
    void Start()
    {
        StartCoroutine(DestroySequence());
    }

    /// <summary>
    /// This function is responsible for destroying an object in our game, DestroyTimer seconds after instantiating the instance.
    /// This stops us from seeing the removed objects in the game world
    /// </summary>
    IEnumerator DestroySequence()
    {
        // WaitForSeconds uses scaled time, so the countdown halts while the game is paused with
        // timeScale 0.
        yield return new WaitForSeconds(DestroyTimer);
        // This destroys the whole GameObject, not just this component.
        Destroy(gameObject);
    }
}
