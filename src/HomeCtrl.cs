/*
 * Handler for the play button that loads the Battle scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeCtrl : MonoBehaviour 
{
	public void OnClickPlay()
	{
		SceneManager.LoadScene("Battle");
	}
}
