/*
 * Tests the traffic code: the object pool, the parabola path a car takes through a waypoint, and
 * the car's wheel handler. Start boots to the menu and then loads the city scene directly, where
 * traffic runs. Car takes a pooled car, activates it and places it, because the pool hands out
 * inactive objects.
 */
using System;
using System.Linq;
using System.Reflection;
using BelvaBex.AI;
using Pooling;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    /// <summary>Boots the game to the menu, then opens a gameplay scene, where the traffic runs.</summary>
    static GameRun Start()
    {
        GameRun game = new GameRun();
        game.Do("wait 1");
        Engine.LoadScene(SceneNames.CityLevels);
        return game;
    }

    static GameObject Car(Vector3 position)
    {
        GameObject car = PoolManager.Instance.InstantiateCarAI(0);
        car.SetActive(true);
        car.transform.position = position;
        return car;
    }

    [Fact]
    public void PoolGivesBackAnInactiveObjectElseGrows()
    {
        using (Start())
        {
            PoolManager pool = PoolManager.Instance;
            // The same reuse rule is checked for waypoints and cars. An inactive object is handed
            // back until it is activated, and then a new one is made under the pool.
            foreach (Func<GameObject> take in new Func<GameObject>[] { pool.InstantiateCarAIWayPoint, () => pool.InstantiateCarAI(0) })
            {
                GameObject first = take();
                Assert.False(first.activeSelf);
                Assert.Same(first, take());
                first.SetActive(true);
                GameObject second = take();
                Assert.NotSame(first, second);
                Assert.Same(pool.transform, second.transform.parent);
                first.SetActive(false);
                Assert.Same(first, take());
            }
        }
    }

    [Fact]
    public void ParabolaPathChainsPooledWayPointsAlongTheCurveAndAimsTheCar()
    {
        using (Start())
        {
            Transform car = Car(new Vector3(-20, 0, 0)).transform;
            CarAIWayPoint wayPoint = UnityEngine.Object.FindObjectOfType<CarAIWayPoint>();
            // The end point is 5 units from the waypoint toward its target.
            Vector3 control = wayPoint.transform.position, end = wayPoint.TransformPointInTargetDirection();
            Assert.Equal(Vector3.MoveTowards(control, wayPoint.TargetTransform.position, 5), end);
            Vector3[] curve = GameAIHandler.Instance.FindParabolaPath(car.position, control, end);
            // Ten points: index 4 is the quadratic Bézier at t = 0.5, weighted 0.25, 0.5 and 0.25,
            // and index 9 is the end at t = 1.
            Assert.Equal(10, curve.Length);
            Assert.Equal(0.25f * car.position + 0.5f * control + 0.25f * end, curve[4]);
            Assert.Equal(end, curve[9]);

            // Activating the path places an active pooled waypoint at each curve point and links
            // it to the next one. The last links to the original waypoint's target, and the car
            // turns to face the first point.
            car.GetComponent<AICarController>().ActiveParabolaPath(wayPoint);

            Transform point = PoolManager.Instance.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf && t.position == curve[0]);
            Assert.True(Vector3.Dot(car.forward, (curve[0] - car.position).normalized) > 0.9999f);
            for (int i = 1; i < curve.Length; i++)
            {
                point = point.GetComponent<DynamicCarAIWayPoint>().targetTransform;
                Assert.Equal(curve[i], point.position);
                Assert.True(point.gameObject.activeSelf && point.parent == PoolManager.Instance.transform);
            }
            Assert.Same(wayPoint.TargetTransform, point.GetComponent<DynamicCarAIWayPoint>().targetTransform);
        }
    }

    [Fact]
    public void CarHandlerDrivesOnlyMotorWheelsAndMovesWheelVisualsToTheirColliders()
    {
        using (GameRun game = Start())
        {
            GameObject car = Car(new Vector3(3, 0, 7));
            car.transform.rotation = Quaternion.Euler(0, 40, 0);
            game.Do("wait 0.1");
            // wheels is private, so it is read through reflection.
            FieldInfo field = typeof(AICarHandler).GetField("wheels", BindingFlags.Instance | BindingFlags.NonPublic);
            Wheel[] wheels = (Wheel[])field.GetValue(car.GetComponent<AICarHandler>());
            Assert.True(wheels.Any(w => w.motor && !w.steering) && wheels.Any(w => w.steering && !w.motor));
            foreach (Wheel w in wheels)
            {
                // Only motor wheels get positive torque, and each wheel visual sits at its
                // collider, away from the car's origin.
                Assert.Equal(w.motor, w.wheelCollider.motorTorque > 0);
                Assert.Equal(w.wheelCollider.transform.position, w.wheelTransform.position);
                Assert.NotEqual(car.transform.position, w.wheelTransform.position);
            }
        }
    }
}
