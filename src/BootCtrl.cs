/*
 * Loads the Battle scene from a coroutine one frame after Start runs, rather than inside Start
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootCtrl : MonoBehaviour 
{
	void Start () 
	{
        StartCoroutine(LoadBattleScene());
	}

	private IEnumerator LoadBattleScene()
	{
		yield return null;
		SceneManager.LoadScene("Battle");
	}
}
