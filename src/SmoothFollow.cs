using UnityEngine;
/// <summary>
/// This function is responsible for making a smooth follow of the game object by the camera
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public float distanceDamping;
    public Transform target;
    public float distance = 10.0f;
    Vector3 velocity = Vector3.zero;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    void Start()
    {
        target = GameObject.FindWithTag("Ship").transform;
    }

    void LateUpdate()
    {
        if (!target)
            return;

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        Vector3 wantedPosition = target.position - (currentRotation * Vector3.forward * distance);
        // distanceDamping is the SmoothDamp time in seconds, the same at any frame rate.
        Vector3 dampPosition = Vector3.SmoothDamp(transform.position, wantedPosition, ref velocity, distanceDamping);
        transform.position = dampPosition;
        wantedPosition = dampPosition;
        // The height comes from a separate lerp and overrides the damped y.
        wantedPosition.y = currentHeight;
        transform.position = wantedPosition;

        transform.LookAt(target);
    }
}
