/*
 * Eases the camera toward a point 15 units in front of its target plus the CurrentPosition offset
 * while turning to face the target. SetRandomAngels and ResetRandomAngels change that offset.
 */
using UnityEngine;

public class HandyCam : MonoBehaviour
{
    public static HandyCam Instance;

    public Camera cam;
    public Transform Target;

    public Vector3 CurrentPosition;

    Vector3 lookPosition;

    Quaternion wantedRotation;

    Vector3 FrontPosition;

    Quaternion LookRotation;
    void Awake()
    {
        Instance = this;
        cam = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetRandomAngels()
    {
        // The integer overload of Random.Range excludes the top value, so x and z are whole
        // numbers from -5 to 4.
        CurrentPosition.x = Random.Range(-5, 5);
        CurrentPosition.z = Random.Range(-5, 5);
    }

    public void ResetRandomAngels()
    {
        CurrentPosition.x = 0;
        CurrentPosition.z = 0;
    }

    void LateUpdate()
    {
        if (Target)
        {
            LookRotation = Quaternion.LookRotation(Target.transform.position - transform.position);
            // The easing factors scale with frame time; at 60 fps the rotation covers about 6.7%
            // of the remaining gap each frame and the position about 8.3%.
            transform.rotation = Quaternion.Slerp(transform.rotation, LookRotation, Time.deltaTime * 4);
            FrontPosition = Target.transform.position + (Target.transform.forward * 15);
            transform.position = Vector3.Lerp(transform.position, FrontPosition + CurrentPosition, Time.deltaTime * 5);
        }
    }
}
