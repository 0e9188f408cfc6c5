using UnityEngine;

namespace BelvaBex
{
    public class ObjectPooler : MonoBehaviour
    {
        public static ObjectPooler Instance;

        void Awake()
        {
            Instance = this;
        }

        public GameObject GetPooledObject(string tag)
        {
            return null;
        }
    }
}
