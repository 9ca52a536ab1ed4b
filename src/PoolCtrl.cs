using UnityEngine;

/// <summary>
/// Scene singleton around PoolDict; Awake builds one pool per PoolData entry before other code asks
/// for objects.
/// </summary>
public class PoolCtrl : MonoBehaviour {
    private static PoolCtrl instance;
    public static PoolCtrl Instance { get { return instance; } }

    public PoolData[] poolDataArray;

    PoolDict poolDict;
    
    void Awake() {
        instance = this;
        poolDict = new PoolDict();
        for(int i=0;i<poolDataArray.Length;i++) {
            EntityType type = poolDataArray[i].entityType;
            GameObject prefObj = poolDataArray[i].prefObject;
            int count = poolDataArray[i].initCount;
            // A repeated entityType in poolDataArray makes Dictionary.Add throw.
            poolDict.CreatePool(type, prefObj, count, null);
        }
    }

    /**
     * Common function that used to get a not necessary aviable object from pool
     * This object is still in pool. If there is no object left for serving, a new object is added to pool
     * 
     * All objects got from this function should be released after use by ReleaseObject
     * 
     * This function does not check if the object is aviable for next use
     */
    public GameObject GetObject(EntityType entityType) {
        return poolDict.GetObject(entityType);
    }

    /**
     * Let the object go back to pool
     * It should not be used after release
     */
    public void ReleaseObject(GameObject obj) {
        poolDict.ReleaseObject(obj);
    }

    /**
     * Get aviable object count to get
     */
    public int GetAvaiableCount(EntityType type) {
        return poolDict.GetAvaiableCount(type);
    }

    public void LogTest(EntityType entityType) {
        poolDict.LogTest(entityType);
    }
}
