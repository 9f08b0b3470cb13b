using UnityEngine;

/// <summary>
/// This function generating new road segments for our player to go on forever (up to when player dies!)
/// </summary>
public class RoadGenerator : MonoBehaviour
{
    public GameObject RoadPrefab;
    public GameObject Ship;
    public bool CanReplicate;
    public int DistanceToSpawn;
    Vector3 NewRoadPosition;


    void Start()
    {
        Ship = GameObject.FindWithTag("Ship");
        CanReplicate = true;
        // The next position is fixed at Start, so moving this piece later does not change where
        // the next piece goes.
        NewRoadPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + DistanceToSpawn);
    }

    /// <summary>
    /// We create new roads for the player as it gets further into the gameplay. Once the ship passes this piece, a new piece is
    /// placed DistanceToSpawn further ahead.
    /// </summary>
    void Update()
    {
        // CanReplicate ensures each piece spawns exactly one successor, which keeps the road an
        // unbroken chain.
        if(Ship.transform.position.z > this.transform.position.z && CanReplicate == true)
        {
            CanReplicate = false;
            Instantiate(RoadPrefab, NewRoadPosition, Quaternion.identity);
        }

        // The piece is removed once the ship is 10 units past it, and only after its successor
        // exists.
        if (Ship.transform.position.z > this.transform.position.z + 10 && CanReplicate == false) //remove th eprevious piece for garbage collection purpose
        {
            Destroy(this.gameObject);
        }
    }
}
