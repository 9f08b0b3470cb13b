using UnityEngine;

/// <summary>
/// This function is responsible for the firing laser commencement from the cannons at the wings of the ship. Attached to the ship.
/// </summary>
public class ShipsWeapons : MonoBehaviour
{
    public GameObject LaserPrefab; //Firing Laser
    public Transform[] LaserSpawnPoint; //The two weapon points from which lasers are to be generated

    void Update()
    {
        // GetKeyDown fires once per press, two lasers per press. LaserSpawnPoint needs at least
        // two entries.
        if (Input.GetKeyDown(KeyCode.RightControl)) //Pressing right control fires the weapons
        {
            Instantiate(LaserPrefab, LaserSpawnPoint[0].transform.position, Quaternion.identity);
            Instantiate(LaserPrefab, LaserSpawnPoint[1].transform.position, Quaternion.identity);
        }
    }

}
