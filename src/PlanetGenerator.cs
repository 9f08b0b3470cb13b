using UnityEngine;

/// <summary>
/// This script is responsible for generating planets as background scenery in our gameplay!
/// I modified the road generator script for it.
/// </summary>
public class PlanetGenerator : MonoBehaviour
{
    public Material[] PlanetMaterials;
    public int Passpoint;
    GameObject Ship;
    Vector3[] NewLocations;
    Vector3 PlanetScale;

    void Start()
    {
        Ship = GameObject.FindWithTag("Ship");
    }

    void Update()
    {
        // PlanetScale starts at zero, so the first planet does not grow until NewPlanet has run
        // once.
        if (this.transform.localScale.z < PlanetScale.z) //where we make a nice pop-up effect when a new planet shows up! 
        {
            // Growth is 3 units per second on each axis. Scaling stops once z reaches its target,
            // so x and y can end above or below theirs.
            transform.localScale += new Vector3(3 * Time.deltaTime, 3 * Time.deltaTime, 3 * Time.deltaTime);
        }
        // A planet is recycled once it falls Passpoint behind the ship, instead of a new one being
        // made.
        if (this.transform.position.z <= Ship.transform.position.z - Passpoint) //where we make them popping up :)
        {
            NewPlanet();
        }
    }

    /// <summary>
    /// This function is where we make planets popping up with random texture/material, and in place. So each time we catch
    /// the end of current planet we make a new Planet!
    /// </summary>
    void NewPlanet()
    {
        // The planet is placed on the left or right at x ±170, 500 ahead, at height -30..29.
        Vector3 NewLeftPoint = new Vector3(170, Random.Range(-30, 30), Ship.transform.position.z + 500);
        Vector3 NewRightPoint = new Vector3(-170, Random.Range(-30, 30), Ship.transform.position.z + 500);
        NewLocations = new Vector3[] { NewLeftPoint, NewRightPoint };
        this.transform.position = NewLocations[Random.Range(0, NewLocations.Length)];
        //where we set the random material in the texture/material section we made in the unity editor (i.e. surface images)
        GetComponent<Renderer>().material = PlanetMaterials[Random.Range(0, PlanetMaterials.Length)];

        //Random scale generator!
        PlanetScale = new Vector3(Random.Range(70, 140), Random.Range(70, 140), Random.Range(70, 140));
        //Scaling from zero at first to target scale after some fraction of seconds! This is for our pop-up effect, to make it look better!
        this.transform.localScale = Vector3.zero;
    }
}
