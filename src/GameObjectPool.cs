/*
 * Recycles instances of one prefab. The constructor creates the requested number up front as
 * inactive objects, each carrying a PoolEntityCtrl set to the pool's entity type and parented
 * under the default parent when one is given. GetObject activates a spare and moves it to the used
 * list, and ReleaseObject deactivates it and puts it back. When no spare is left, GetObject grows
 * the pool by one and logs a warning with the new total.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : System.Object
{
	GameObject prefObj;
	EntityType entityType;
	LinkedList<GameObject> avaiables;
	LinkedList<GameObject> useds;
	GameObject defParent;

	public GameObjectPool(EntityType entityType, GameObject prefObj, int avaiableCount, GameObject defParent)
	{
		this.defParent = defParent;
		
		avaiables = new LinkedList<GameObject>();
		useds = new LinkedList<GameObject>();
		
		this.prefObj = prefObj;
		this.entityType = entityType;
		
		for(int i = 0; i < avaiableCount; i++)
		{
			CreateAvaiableObject();
		}
	}
	
	void CreateAvaiableObject()
	{
		GameObject go = MonoBehaviour.Instantiate(prefObj);
		go.SetActive(false);
		
		PoolEntityCtrl pec = go.GetComponent<PoolEntityCtrl>();
		if(pec == null)
		{
			pec = go.AddComponent<PoolEntityCtrl>();
		}
		pec.EntityType = entityType;

		if(defParent != null)
		{
			go.transform.SetParent(defParent.transform, true);
		}
		
		avaiables.AddLast(go);
	}
	
	public GameObject GetObject()
	{
		// Growing here means GetObject never runs out of spares, so a pool built with a count of
		// zero just creates objects on demand.
		if(avaiables.Count == 0)
		{
			CreateAvaiableObject();
			Debug.LogWarning("Add To Pool: " + entityType + " : " + (useds.Count + avaiables.Count));
		}
		
		// Spares are taken from the tail and returned to the tail, so the most recently released
		// object is reused first.
		GameObject go = avaiables.Last.Value;
		go.SetActive(true);
		avaiables.RemoveLast();
		
		useds.AddLast(go);
		return go;
	}
	
	public void ReleaseObject(GameObject obj)
	{
		useds.Remove(obj);
		
		avaiables.AddLast(obj);
		obj.SetActive(false);
	}

	public int GetAvaiableCount()
	{
		return avaiables.Count;
	}
	
	public void LogTest()
	{
		string nodeName = useds.Count > 0 ? useds.First.Value.name : (avaiables.Count > 0 ? avaiables.First.Value.name : "xxx");
		Debug.Log(nodeName + " : u: " + useds.Count + ", a: " + avaiables.Count);
	}
}
