using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The main game behavior resides here
/// PlayerDead, ButtonQuit, ButtonRestart, AsteroidLooper, AsteroidGenerator functions are the main ones 
/// but the rest are also helping with the game.
/// </summary>
public class GameMechanic : MonoBehaviour
{
    public GameObject UFOSurprise;
    Transform UFOInWorld;
    int UFORoll;
    Vector3 UFOSpawnPoint;
    public GameObject Ship;
    public GameObject AsteroidPrefab;
    Vector3 AsteroidGenPos;
    public int AstSpawnDistance;
    public float SpawnFrequency;
    public float TimeReductionRate;
    public int Score;
    public GameObject MainCanvas;
    public Text EndOfGameScore, HighScore, CurrentScore, Congratulations;
    public int AsteroidCount;
    public Text AsteroidCountText;
    public GameObject[] ItemsToHide;
    public bool ReadyToRestart;
    public AudioClip ShipExplosion;

    /// <summary>
    /// the highest score is in the registry, and this function is responsible for taking that value and reporting it to the game during the intermission.
    /// </summary>
    void Awake()
    {
        Ship = GameObject.FindWithTag("Ship");
        // GetInt returns 0 when no high score has been saved yet.
        HighScore.text = "HIGHEST SCORE = " + PlayerPrefs.GetInt("HighScore").ToString();
    }

    private void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
        Ship.SetActive(true);
        ReadyToRestart = false;
        // timeScale 0 freezes everything driven by deltaTime and scaled-time invokes, including
        // the asteroid spawner, until a key is pressed in Update.
        Time.timeScale = 0; //When game starts, we pause the game and make sure every game needed (see call to the ReadyToRestart, and below)
        Score = 0;
        AsteroidCount = 0;
        //Some code that needs to be in vicinity upon starting of the game (not to call another function if not neccessary)
        Congratulations.text = string.Empty;
        CurrentScore.text = string.Empty;
        EndOfGameScore.text = string.Empty;
        AsteroidCountText.text = "Asteroids Passed = " + AsteroidCount;

        // ItemsToHide needs at least 10 entries in the inspector, since indexes 2 to 9 are used
        // directly here and in Update.
        foreach(GameObject Items in ItemsToHide) //making restart related UI items invisible
        {
            Items.SetActive(false);
        }
        ItemsToHide[6].SetActive(true);//making the start game screen visible (for 'press any key to start' )
        ItemsToHide[7].SetActive(true);//making the restart screen visible (for score etc)
        ItemsToHide[9].SetActive(true); // make the top timer visible

        AsteroidLooper();
    }

    void AsteroidLooper()
    {
        // This fires once; AsteroidGenerator calls this again, so each wait uses the current,
        // shrinking SpawnFrequency.
        Invoke("AsteroidGenerator", SpawnFrequency);
    }

    private void LateUpdate()
    {
        CurrentScore.text = "Score = " + Score.ToString();
    }

    void Update()
    {
        // ReadyToRestart blocks this branch after death, so a key press on the game-over screen
        // does not unpause the game.
        if (Input.anyKey == true && ReadyToRestart == false)//as soon as the operator pressed button and the game is ready to start...
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            Time.timeScale = 1;     //Pause is off and the game begins
            //we have to un-hide the items that are already made invisible in the Start() function, such as....
            ItemsToHide[2].SetActive(true);
            ItemsToHide[3].SetActive(true);
            ItemsToHide[5].SetActive(true);
            ItemsToHide[8].SetActive(true);
            //and the items that are visible but not needed at the moment, have to be invisible this time:
            ItemsToHide[6].SetActive(false);
            ItemsToHide[7].SetActive(false);
            //ItemsToHide[9], the top timer, stays shown so the game timer is seen running during play.
        }
    }

    /// <summary>
    /// This function is responsible for making new asteroids in the game world. It generates them in a random manner and generate random rotation as well
    /// In the first section, it fins where is the ship is located, then adds a random value for generating asteroids on the X axis, and add the distance to it
    /// to make it slightly in front of it
    /// </summary>
    void AsteroidGenerator()
    {
        // Integer Random.Range gives x values -3..2 only.
        AsteroidGenPos = new Vector3(Random.Range(-3, 3), Ship.transform.position.y, Ship.transform.position.z + AstSpawnDistance);
        Instantiate(AsteroidPrefab, AsteroidGenPos, Quaternion.identity);

        // The frequency can go below 0.5 by up to TimeReductionRate on the step that crosses it,
        // and is then pinned at 0.5.
        if (SpawnFrequency > 0.5f) //To make sure the spawn time doesn't get reduced any further.
            SpawnFrequency -= TimeReductionRate; //by this command, the game gets faster as time passes.
        else
            SpawnFrequency = 0.5f;

        // Range(0, 7) gives 0..6, so a UFO spawns on about 1 in 7 asteroids.
        UFORoll = Random.Range(0, 7);// where we craete random seed for UFO generator serving dangling asteroids! 
        if(UFORoll == 3)
        {
            // The UFO spawns 100 units beyond the asteroid and 5 units higher, with x offset by
            // -5..4.
            UFOSpawnPoint = new Vector3(AsteroidGenPos.x + Random.Range(-5, 5), AsteroidGenPos.y + 5, AsteroidGenPos.z + 100);
            UFOInWorld = Instantiate(UFOSurprise, UFOSpawnPoint, Quaternion.identity).transform;
            UFOInWorld.transform.Rotate(0, 0, Random.Range(-45, 45));
        }
        AsteroidLooper();   //This is the command that loops the generator to make repeated asteroids in the game world.
    }

    /// <summary>
    /// When the player dies, the game checks for high score etc, and becomes unactivated. Also plays an explosion effect.
    /// </summary>
    public void PlayerDead()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Ship.SetActive(false);
        GetComponent<AudioSource>().PlayOneShot(ShipExplosion);

        // The comparison is strict, so matching the best score neither saves it nor shows the
        // congratulation.
        if (Score > PlayerPrefs.GetInt("HighScore")) //So if player makes a new high score, the system recognizes the new winning score.
        {
            PlayerPrefs.SetInt("HighScore", Score);
            Congratulations.text = "Congratulations, you have achieved the highest score of " + PlayerPrefs.GetInt("HighScore");
            HighScore.text = "HIGHEST SCORE = " + PlayerPrefs.GetInt("HighScore").ToString();
        }
        ReadyToRestart = true;
        // Everything is shown first and then the timer is hidden again, so the order of these two
        // steps matters.
        foreach (GameObject Items in ItemsToHide)
        {
            Items.SetActive(true);
        }
        ItemsToHide[9].SetActive(false); // The game timer to be invisible at the end of the game
        EndOfGameScore.text = "CURRENT SCORE = " + Score.ToString();
        // Restart must reset timeScale; LoadScene alone keeps it, and Start sets it back to 0 on
        // reload.
        Time.timeScale = 0;
    }

    public void ButtonQuit()
    {
        Application.Quit();
    }

    //This function is responsible for Resetting the game
    public void ButtonRestart()//The restart button found on the game end screen is assigned to this function
    {
        // The scene name must match the build settings exactly.
        SceneManager.LoadScene("Level");
    }
}
