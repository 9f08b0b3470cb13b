using UnityEngine;

/// <summary>
/// This function is responsible for player controls. In the update section we are taking the true false calls of keyboard buttons and act upon that.
/// Using the transform command we can move, rotate, and speed up the ship (space bar)
/// </summary>
public class ShipFunction : MonoBehaviour
{
    Quaternion originalRotation;
    public GameObject Ship, MainCamera, GameMechanic;
    public GameObject[] Thrusters;
    Vector3 ShipOrigin;
    public float ShipSpeed, MaxLeftPosition, MaxRightPosition, RotationSpeed;
    public int CurrentScoreUse;
    public bool PlayerDead;

    void Start()
    {
        Ship = GameObject.FindWithTag("Ship");
        MainCamera = GameObject.FindWithTag("MainCamera");
        GameMechanic = GameObject.FindWithTag("GameMechanic");
        Thrusters[0].SetActive(false);
        Thrusters[1].SetActive(false);
        PlayerDead = false;
        CurrentScoreUse = 1;
        // The start position is fixed at (0, 2, 0) whatever the scene placement.
        ShipOrigin = new Vector3(0, 2, 0);
        this.gameObject.transform.position = ShipOrigin; //We use the vector3 position so we don't lose track of ship parameters
        // InvokeRepeating uses scaled time, so no points are added while paused. It gives 1 point
        // a second, or 2 while boosting.
        InvokeRepeating("ScoringSystem", 1, 1); // we Invoke our scoring system so we have continuous scoring, the function is below with detailed explanation
        originalRotation = Ship.transform.rotation; //We put the ship's orientation in memory, so we can easily return it to normal rotation in later stages in the game flow
    }

    private void LateUpdate()
    {
        if(PlayerDead == false) //where we check the game is running so the controls are activated only then, NOT when the game has finished
        {
            this.gameObject.transform.Translate(0, 0, ShipSpeed * Time.deltaTime); //How to make the ship in forward motion

            if (Input.GetKeyDown("space"))//SPACEBAR BOOST
            {
                // Boost doubles the speed and key-up halves it. If one of the pair is missed, for
                // example when the key is released while dead, the speed stays wrong.
                ShipSpeed *= 2f;
                CurrentScoreUse = 2;
                MainCamera.GetComponent<SmoothFollow>().distance = 1;
                MainCamera.GetComponent<SmoothFollow>().height = 2;
                Thrusters[0].SetActive(true);
                Thrusters[1].SetActive(true);
            }
            if (Input.GetKeyUp("space"))//to get out of the boost mode
            {
                ShipSpeed /= 2f;
                CurrentScoreUse = 1;
                MainCamera.GetComponent<SmoothFollow>().distance = 8;
                MainCamera.GetComponent<SmoothFollow>().height = 3;
                Thrusters[0].SetActive(false);
                Thrusters[1].SetActive(false);
            }
            if (Input.GetKey("a")) //SHIP MOVES TO THE LEFT
            {
                // The bound is checked before the move, so the ship can overshoot the limit by one
                // frame's step.
                if(Ship.transform.position.x > MaxLeftPosition) //ensuring the ship doesn't fly off the road
                {
                    this.gameObject.transform.Translate(-ShipSpeed * Time.deltaTime / 2, 0, 0);
                    // The banking grows with speed, so boosting banks twice as fast. Releasing the
                    // keys snaps the ship straight again.
                    Ship.transform.Rotate(0, 0, RotationSpeed * ShipSpeed * Time.deltaTime / 2);
                }
            }
            else if (Input.GetKey("d"))//SHIP MOVES TO THE RIGHT
            {
                if (Ship.transform.position.x < MaxRightPosition) //ensuring the ship doesn't fly off the road
                {
                    this.gameObject.transform.Translate(ShipSpeed * Time.deltaTime / 2, 0, 0);
                    Ship.transform.Rotate(0, 0, -RotationSpeed * ShipSpeed * Time.deltaTime / 2);
                }
            }
            else
            {
                Ship.transform.rotation = originalRotation; //where we restore the ships rotation to the ship's equilibrium orientation (straight flying etc)
            }

        }        
    }

    /// <summary>
    /// This function is responsible for counting points for the player in the game, taking the score used values defined earlier
    /// </summary>
    public void ScoringSystem()
    {
        GameMechanic.GetComponent<GameMechanic>().Score += CurrentScoreUse;
    }
}
