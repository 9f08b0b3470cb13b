using UnityEngine;

/// <summary>
/// This function makes our game object to move in a dierction indefinately
/// </summary>
public class AutoMove : MonoBehaviour
{
    public float MoveX, MoveY, MoveZ;

    // Update is called once per frame
    void Update()
    {
        // Translate moves in local space, so a rotated object drifts along its own axes. The
        // values are units per second.
        this.gameObject.transform.Translate(MoveX * Time.deltaTime, MoveY * Time.deltaTime, MoveZ * Time.deltaTime);
    }
}
