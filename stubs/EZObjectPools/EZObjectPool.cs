// Stand-in for EZ Object Pools: a pool of inactive clones under its own transform.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public string PoolName;
        public GameObject Template;
        public int PoolSize;
        public bool AutoResize;
        readonly List<GameObject> pool = new List<GameObject>();

        void Awake()
        {
            for (int i = 0; i < PoolSize; i++)
            {
                MakeClone();
            }
        }

        // The template is made inactive while cloning so the clone's scripts do not run yet.
        GameObject MakeClone()
        {
            bool wasActive = Template.activeSelf;
            Template.SetActive(false);
            GameObject clone = Instantiate(Template, transform);
            Template.SetActive(wasActive);
            pool.Add(clone);
            return clone;
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            obj = pool.Find(g => g != null && !g.activeSelf);
            if (obj == null && AutoResize)
            {
                obj = MakeClone();
            }
            if (obj == null)
            {
                return false;
            }
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }
    }
}
