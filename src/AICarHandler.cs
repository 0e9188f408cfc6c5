using UnityEngine;

[System.Serializable]
public class Wheel
{
    public Transform wheelTransform;
    public WheelCollider wheelCollider;
    public bool motor;
    public bool steering;
    public bool brake;
}

/// <summary>
/// Controls the wheel motion of car tire
/// </summary>

public class AICarHandler : MonoBehaviour
{
    // List of wheels
    [SerializeField]
    Wheel[] wheels;
    // Maximum power
    [SerializeField]
    float maxMotorTorque;
    // Maximum steering
    [SerializeField]
    float maxSteerAngle;
    // Maximum brake
    [SerializeField]
    float maxBrakeTorque;
    // Slows down power
    [SerializeField]
    float speedControl;
    // Is it breaking?
    bool isBrake;
    // Wheel position
    Vector3 wheelPosition;
    // Wheel rotation
    Quaternion wheelRotation;

    void Start()
    {
    }  

    void FixedUpdate()
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            if (isBrake)
            {
                if (wheels[i].brake)
                {
                    wheels[i].wheelCollider.brakeTorque = maxBrakeTorque;
                }
                wheels[i].wheelCollider.motorTorque = 0;
            }
            else
            {
                if (wheels[i].motor)
                {
                    wheels[i].wheelCollider.motorTorque = maxMotorTorque * speedControl;
                }
                wheels[i].wheelCollider.brakeTorque = 0;
            }

            ApplyLocalPositionToVisuals(wheels[i]);
        }
    }

    /// <summary>
    /// Calculates new position according to movement
    /// </summary>
    /// <param name="wheel">which wheel are we considering</param>
    void ApplyLocalPositionToVisuals(Wheel wheel)
    {
        wheel.wheelCollider.GetWorldPose(out wheelPosition, out wheelRotation);
        wheel.wheelTransform.position = wheelPosition;
        wheel.wheelTransform.rotation = wheelRotation;
    }
}
