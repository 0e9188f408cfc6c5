/*
 * Keeps pools of AI humans, police, cars and their waypoints per prefab, reusing inactive
 * instances before creating new ones. Awake sets the singleton and builds one list per prefab
 * index, creating an initial inactive instance for each human and police prefab. Car lists start
 * empty, and the waypoint lists grow when asked. Each Instantiate method returns an inactive
 * object parented under this manager, so callers must activate and position it themselves. An
 * object counts as free again once it is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pooling
{
    public class PoolManager : MonoBehaviour
    {
        public static PoolManager Instance { get; private set; }

        [SerializeField]
        GameObject[] _prefabsAIHuman;
        [SerializeField]
        GameObject _prefabAIHumanWayPoint;
        [SerializeField]
        GameObject[] _prefabsAICar;
        [SerializeField]
        GameObject _prefabCarAIWayPoint;
        /// <summary>
        /// Each AI Index has a instanceCountList
        /// </summary>
        List<List<GameObject>> humanAIPrefabs = new List<List<GameObject>>();

        List<GameObject> humanAIWayPoints = new List<GameObject>();

        List<List<GameObject>> carAIPrefabs = new List<List<GameObject>>();

        protected internal List<GameObject> carAIWayPoints = new List<GameObject>();
        public GameObject[] PrefabsAIHuman { get { return _prefabsAIHuman; } }

        public GameObject[] PrefabsAICar { get { return _prefabsAICar; } }

        [SerializeField]
        GameObject[] _prefabsAIPolice;

        public GameObject[] PrefabsAIPolice { get { return _prefabsAIPolice; } }

        /// <summary>
        /// The outer index matches PrefabsAIPolice; the lists are built in Awake.
        /// </summary>
        List<List<GameObject>> PoliceAIPrefabs = new List<List<GameObject>>();

        void Awake()
        {
            // Instance is set in Awake, so other scripts can only use it after this object has
            // awoken; a second manager would overwrite it.
            Instance = this;

            //Create pool object groups based on array length
            for (short i = 0; i < PrefabsAIHuman.Length; i++)
            {
                humanAIPrefabs.Add(new List<GameObject>());
            }

            //Create pooled objects for each index
            for (short j = 0; j < PrefabsAIHuman.Length; j++)
            {
                for (short k = 0; k < 2; k++)
                {
                    InstantiateHumanAI(j);
                }
            }

            for (short i = 0; i < PrefabsAIPolice.Length; i++)
            {
                PoliceAIPrefabs.Add(new List<GameObject>());
            }

            //Create pooled objects for each index
            for (short j = 0; j < PrefabsAIPolice.Length; j++)
            {
                for (short k = 0; k < 2; k++)
                {
                    InstantiatePoliceAI(j);
                }
            }

            //Create pool object groups based on array length
            for (short i = 0; i < PrefabsAICar.Length; i++)
            {
                // The car lists are created here but left empty, so the first InstantiateCarAI
                // call for each index creates that prefab's instance.
                carAIPrefabs.Add(new List<GameObject>());
            }
        }

        public GameObject InstantiateHumanAI(int index)
        {
            // Scans linearly for the first instance that is inactive in the hierarchy. Because
            // activeInHierarchy also reflects the parents, objects under an inactive manager would
            // all count as free.
            for (int i = 0; i < humanAIPrefabs[index].Count; i++)
            {
                if (!humanAIPrefabs[index][i].activeInHierarchy)
                {
                    return humanAIPrefabs[index][i];
                }
            }
            // When nothing is free, a new instance is made, parented here, added to the pool and
            // deactivated before it is returned, so the pool only grows. The index must be valid
            // for both the prefab array and the list built in Awake.
            var obj = Instantiate(PrefabsAIHuman[index]);
            obj.transform.SetParent(transform);
            humanAIPrefabs[index].Add(obj);
            obj.SetActive(false);
            return obj;
        }

        /// <summary>
        /// A single shared pool with no index that follows the same reuse-or-create rule as the AI
        /// pools.
        /// </summary>
        public GameObject InstantiateHumanAIWayPoint()
        {
            for (int i = 0; i < humanAIWayPoints.Count; i++)
            {
                if (!humanAIWayPoints[i].activeInHierarchy)
                {
                    return humanAIWayPoints[i];
                }
            }
            var obj = Instantiate(_prefabAIHumanWayPoint);
            obj.transform.SetParent(transform);
            humanAIWayPoints.Add(obj);
            obj.SetActive(false);
            return obj;
        }

        public GameObject InstantiatePoliceAI(int index)
        {
            for (int i = 0; i < PoliceAIPrefabs[index].Count; i++)
            {
                if (!PoliceAIPrefabs[index][i].activeInHierarchy)
                {
                    return PoliceAIPrefabs[index][i];
                }
            }
            var obj = Instantiate(PrefabsAIPolice[index]);
            obj.transform.SetParent(transform);
            PoliceAIPrefabs[index].Add(obj);
            obj.SetActive(false);
            return obj;
        }

        public GameObject InstantiateCarAI(int index)
        {
            for (int i = 0; i < carAIPrefabs[index].Count; i++)
            {
                if (!carAIPrefabs[index][i].activeInHierarchy)
                {
                    return carAIPrefabs[index][i];
                }
            }
            var obj = Instantiate(PrefabsAICar[index]);
            obj.transform.SetParent(transform);
            carAIPrefabs[index].Add(obj);
            obj.SetActive(false);
            return obj;
        }

        public GameObject InstantiateCarAIWayPoint()
        {
            for (int i = 0; i < carAIWayPoints.Count; i++)
            {
                if (!carAIWayPoints[i].activeInHierarchy)
                {
                    return carAIWayPoints[i];
                }
            }
            var obj = Instantiate(_prefabCarAIWayPoint);
            obj.transform.SetParent(transform);
            carAIWayPoints.Add(obj);
            obj.SetActive(false);
            return obj;
        }
    }
}
