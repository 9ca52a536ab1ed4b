/*
 * Holds the entity type PoolDict uses to return this object to its pool.
 */
using UnityEngine;

public class PoolEntityCtrl : MonoBehaviour {
    EntityType entityType;

    public EntityType EntityType {
        get {
            return entityType;
        }

        set {
            entityType = value;
        }
    }
}
