/*
 * Keeps any object carrying this component alive across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour 
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
