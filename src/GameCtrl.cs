/*
 * Does nothing but set itself as the static Instance when Awake runs.
 */
using UnityEngine;

public class GameCtrl : MonoBehaviour 
{
	public static GameCtrl Instance { get; private set; }
	
	private void Awake()
	{
		Instance = this;
	}
}
