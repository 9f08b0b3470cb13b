using UnityEngine;

/// <summary>
/// This command attaches to the object permanently
/// </summary>
public class PassiveMusic : MonoBehaviour
{
    GameObject[] MusicUnit;
    AudioSource AmbientMusic;

    /// <summary>
    /// function which makes the object immortal and persistant through scene changes
    /// We use DontDestroyOnLoad(object name) command here
    /// </summary>
    void Awake()
    {
        // The object survives scene loads, so a restart brings in a second copy, which Start
        // removes.
        DontDestroyOnLoad(transform.gameObject);
        AmbientMusic = this.gameObject.GetComponent<AudioSource>();
        // The isPlaying check keeps a surviving copy from restarting its track.
        if(AmbientMusic.isPlaying == false)
        {
            AmbientMusic.Play();
        }
    }

    /// <summary>
    /// To ensure that only 1 version of the object is present in the game at all times (to avoid sound conflicts)
    /// </summary>
    void Start()
    {
        MusicUnit = GameObject.FindGameObjectsWithTag("AmbientMusic");
        if (MusicUnit.Length > 1)
        {
            // Start runs only on the newly loaded copy, so it removes itself and the playing original stays.
            Destroy(this.gameObject);
        }
    }
}
