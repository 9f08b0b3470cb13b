using UnityEngine;
/// <summary>
/// This function makes our game object to rotate in indefinately causing rotation effects
/// works on the same system as the AutoMove.cs but this time instead of Translate we have the Rotate function. 
/// </summary>

public class AutoRotate : MonoBehaviour
{
    public float RotateX, RotateY, RotateZ;

    // Update is called once per frame
    void Update()
    {
        // The values are degrees per second, scaled by deltaTime so the spin does not depend on
        // frame rate; with timeScale 0 it stops.
        this.gameObject.transform.Rotate(RotateX * Time.deltaTime, RotateY * Time.deltaTime, RotateZ * Time.deltaTime);
    }
}
