/*
 * Indexes every EZObjectPool under this object by its PoolName, so callers reach pools by name
 * through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using EZObjectPools;

/// <summary>
/// 오브젝트 풀 관리하는 매니저
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    public Dictionary<string, EZObjectPool> objectPoolTable;
    static ObjectPoolManager sInstance = null;

    public static ObjectPoolManager Instance { get { return sInstance; } private set { } }

    void Awake()
    {
        sInstance = this;

        objectPoolTable = new Dictionary<string, EZObjectPool>();

        EZObjectPool[] objectPools = GetComponentsInChildren<EZObjectPool>();
        for (int i = 0; i < objectPools.Length; i++)
        {
            // Two pools sharing one PoolName make Add throw, stopping the rest from registering.
            objectPoolTable.Add(objectPools[i].PoolName, objectPools[i]);
        }
    }
}
