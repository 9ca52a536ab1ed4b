using UnityEngine;

/// <summary>
/// Attaching this component has no runtime effect, since both callbacks are empty.
/// </summary>
public class TestSoundCtrl : MonoBehaviour {
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
