/*
 * Maps each entity type to one GameObjectPool and forwards get, release and count calls to it; an
 * unknown type gives null or 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolDict {
    Dictionary<EntityType, GameObjectPool> dict;

    public PoolDict() {
        dict = new Dictionary<EntityType, GameObjectPool>();
    }
    
    public void CreatePool(EntityType entityType, GameObject prefObj, int entityCount, GameObject defParrent) {
        GameObjectPool pool = new GameObjectPool(entityType, prefObj, entityCount, defParrent);
        // Dictionary.Add throws if a pool for this type already exists.
        dict.Add(entityType, pool);
    }

    public GameObject GetObject(EntityType type) {
        if (dict.ContainsKey(type)) {
            return dict[type].GetObject();
        }
        else {
            return null;
        }
    }


    public void ReleaseObject(GameObject obj) {
        // Release finds the pool through the object's PoolEntityCtrl type; an object without one,
        // or of an unregistered type, is only logged.
        PoolEntityCtrl entity = obj.GetComponent<PoolEntityCtrl>();
        if (entity != null && dict.ContainsKey(entity.EntityType)) {
            dict[entity.EntityType].ReleaseObject(obj);
        }
        else {
            Debug.Log("Object Is Not In Pool");
        }
    }

    public int GetAvaiableCount(EntityType type) {
        if (dict.ContainsKey(type)) {
            return dict[type].GetAvaiableCount();
        }
        else {
            return 0;
        }
    }

    public void LogTest(EntityType entityType) {
        if (dict.ContainsKey(entityType)) {
            dict[entityType].LogTest();
        }
    }
}
