/*
 * Serializable pool entry pairing an entity type with its prefab and an initial instance count.
 */
using System;
using UnityEngine;

[Serializable]
public struct PoolData {
    [SerializeField]
    public EntityType entityType;
    [SerializeField]
    public GameObject prefObject;
    [SerializeField]
    public int initCount;
}
