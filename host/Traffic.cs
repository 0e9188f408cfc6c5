// The AI traffic pieces of the gameplay scenes: the pooled car waypoint, the AI cars and a short road.
using BelvaBex.AI;
using UnityEngine;

public static class Traffic
{
    static readonly string[] WheelNames = { "WheelFrontLeft", "WheelFrontRight", "WheelRearLeft", "WheelRearRight" };

    /// <summary>The car waypoint prefab that PoolManager hands out and AICarController lays on its paths.</summary>
    public static GameObject CarWayPointPrefab(Transform prefabHolder)
    {
        return Kit.Add<DynamicCarAIWayPoint>("CarAIWayPoint", prefabHolder).gameObject;
    }

    /// <summary>
    /// Makes a car prefab an AI car: AICarController and AICarHandler with four wheels, each a WheelCollider child
    /// and a visual child beside it (named after it + "Visual"); front wheels steer, rear wheels drive, all brake.
    /// </summary>
    public static void MakeCar(GameObject carPrefab)
    {
        carPrefab.AddComponent<AICarController>();
        AICarHandler handler = carPrefab.AddComponent<AICarHandler>();
        Wheel[] wheels = new Wheel[WheelNames.Length];
        for (int i = 0; i < wheels.Length; i++)
        {
            WheelCollider collider = Kit.Add<WheelCollider>(WheelNames[i], carPrefab.transform);
            collider.transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.3f : -1.3f);
            Transform visual = Kit.Make(WheelNames[i] + "Visual", carPrefab.transform).transform;
            wheels[i] = new Wheel { wheelCollider = collider, wheelTransform = visual, steering = i < 2, motor = i >= 2, brake = true };
        }
        Kit.Set(handler, "wheels", wheels);
        Kit.Set(handler, "maxMotorTorque", 400f);
        Kit.Set(handler, "maxSteerAngle", 30f);
        Kit.Set(handler, "maxBrakeTorque", 1000f);
        Kit.Set(handler, "speedControl", 0.5f);
    }

    /// <summary>GameAIHandler and a short road of two car waypoints, each leading to the other.</summary>
    public static void Build(Transform parent)
    {
        Kit.Add<GameAIHandler>("GameAIHandler", parent);
        CarAIWayPoint first = Kit.Add<CarAIWayPoint>("CarAIWayPoint0", parent);
        CarAIWayPoint second = Kit.Add<CarAIWayPoint>("CarAIWayPoint1", parent);
        first.transform.position = new Vector3(0, 0, 20);
        second.transform.position = new Vector3(20, 0, 20);
        first.TargetTransform = second.transform;
        second.TargetTransform = first.transform;
    }
}
