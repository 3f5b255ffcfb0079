// Stand-in for the EZObjectPools object pool: a component that hands out its own inactive objects.
// Filling it is the scene's part.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Places and activates the first inactive object and returns true; with none free, false and
        /// null. The rotation is not kept, as the stand-in's Transform faces by its up vector alone.
        /// </summary>
        public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            obj = objects.Find(o => !o.activeSelf);
            if (obj == null)
            {
                return false;
            }
            obj.transform.position = position;
            obj.SetActive(true);
            return true;
        }
    }
}
