/*
 * Moves a laser every frame by per-axis integer speeds scaled by frame time, and on any collision
 * triggers an asteroid's explosion before destroying itself.
 */
using UnityEngine;

public class LaserFunction : MonoBehaviour
{
    public int MoveX;
    public int MoveY;
    public int MoveZ;

    private void Update()
    {
        transform.Translate(MoveX * Time.deltaTime, MoveY * Time.deltaTime, MoveZ * Time.deltaTime);
    }
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Asteroid")
        {
            col.gameObject.GetComponent<AsteroidFunction>().ExplosionEffect();
        }
        // Sits outside the tag check, so the laser is removed whatever it hits.
        Destroy(gameObject);
    }
}
