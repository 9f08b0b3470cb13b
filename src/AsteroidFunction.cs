using UnityEngine;

/// <summary>
/// This function is attached to the prefab to move the asteroids once spawned. Also checkes for player collisions
/// and if the asteroid has passed the player etc.
/// </summary>
public class AsteroidFunction : MonoBehaviour
{
    int RotateX, RotateY, RotateZ;
    GameObject Ship;
    GameObject GameMechanic;
    public GameObject AsteroidExplosion;
    GameObject EffectItself;
    public bool AsteroidPassed;

    // Start is called before the first frame update
    void Start()
    {
        Ship = GameObject.FindWithTag("Ship");
        GameMechanic = GameObject.FindWithTag("GameMechanic");
        AsteroidPassed = false;
        // Random.Range with ints excludes the max, so each spin rate is -180..359 degrees per
        // second, skewed toward positive spin.
        RotateX = Random.Range(-180, 360);
        RotateY = Random.Range(-180, 360);
        RotateZ = Random.Range(-180, 360);
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Rotate(RotateX * Time.deltaTime, RotateY * Time.deltaTime, RotateZ * Time.deltaTime); //by this command we make our asteroid rotate in each frame

        // The AsteroidPassed flag makes the +5 and the counter fire only once per asteroid, even
        // though the z test stays true every later frame.
        if(this.transform.position.z <= Ship.transform.position.z && AsteroidPassed == false) //checkes to see if the asteroid has passed the player
        {
            AsteroidPassed = true;
            GameMechanic.GetComponent<GameMechanic>().Score += 5; // if the command above is true, we add 5 points to the score
            GameMechanic.GetComponent<GameMechanic>().AsteroidCount += 1; //We also count the asteroids that are passed
            GameMechanic.GetComponent<GameMechanic>().AsteroidCountText.text = "Asteroids Passed = " + GameMechanic.GetComponent<GameMechanic>().AsteroidCount; // Where we show this number
        }
        // Removal waits until the ship is 20 units past, so the asteroid is not destroyed right as
        // it drops behind the camera.
        if(Ship.transform.position.z > this.transform.position.z + 20 && AsteroidPassed == true) //We garbage collect the passed asteroids
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// If the player collides with an asteroid we call this function
    /// </summary>
    /// <param name="col">the collider refers to the collision with the Asteroid, we use the col. to see what we have hit</param>
    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag =="Ship") //if the asteroid's collider hits the ship, we call the PlayerDead function which ends the game
        {
            // The asteroid assumes the ship object has a parent holding ShipFunction; setting
            // PlayerDead there stops the controls before the game-over screen runs.
            Ship.transform.parent.GetComponent<ShipFunction>().PlayerDead = true;
            GameMechanic.GetComponent<GameMechanic>().PlayerDead();
        }
    }

    /// <summary>
    /// Laser hit asteroid effect goes here (see this function attached to the laser colliding with the asteroid in the laser function)
    /// </summary>
    public void ExplosionEffect()
    {
        // The asteroid is destroyed just after spawning the effect, so the effect must outlive it
        // on its own, for example through DestroyOverTime.
        EffectItself = Instantiate(AsteroidExplosion, this.transform.position, Quaternion.identity);
        EffectItself.GetComponent<AudioSource>().pitch = Random.Range(1f, 2f);
        Destroy(this.gameObject); 
    }
}
