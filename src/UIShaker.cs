/*
 * Rocks the object around its Z axis in an endless loop at the same angular speed: tilt to -alpha
 * over duration, pause, swing to +alpha over twice the duration, pause, then return to 0 over
 * duration. A coroutine started in OnEnable drives it after an optional preDelay. Clearing
 * enableAnimate holds the loop between cycles.
 */
using UnityEngine;
using System.Collections;

public class UIShaker : MonoBehaviour {
	public float preDelay;
	public float duration = 0.3f;	// second
	public float alpha = 30f; // +-
	public float delayTime = 0.3f; // second
    public bool enableAnimate = true;

	void OnEnable () {
			StartCoroutine(StartShake());
	}
	
	IEnumerator StartShake(){
		if (preDelay > 0) {
			yield return new WaitForSeconds (preDelay);
		}
		while (true) {
            // Checked only at the start of each cycle, so a swing already in progress runs to the
            // end.
            while (!enableAnimate)
                yield return null;
			float t = 0;
			float fromAlpha;
			float toAlpha;
			
			// left first
			fromAlpha = 0;
			toAlpha = -alpha;
			while (t < duration) {
				t += Time.deltaTime;
				float alpha = Mathf.Lerp (fromAlpha, toAlpha, t / duration);
				transform.localRotation = Quaternion.Euler (0, 0, alpha);
				yield return null;
			}
			
			yield return new WaitForSeconds(delayTime);
			
			// right
			t = 0;
			fromAlpha = toAlpha;
			toAlpha = alpha;
			while (t < duration * 2 ) {
				t += Time.deltaTime;
				float alpha = Mathf.Lerp (fromAlpha, toAlpha, t / (duration * 2) );
				transform.localRotation = Quaternion.Euler (0, 0, alpha);
				yield return null;
			}
			
			yield return new WaitForSeconds(delayTime);			
			
			// back
			t = 0;
			fromAlpha = toAlpha;
			toAlpha = 0;
			while (t < duration) {
				t += Time.deltaTime;
				float alpha = Mathf.Lerp (fromAlpha, toAlpha, t / duration);
				transform.localRotation = Quaternion.Euler (0, 0, alpha);
				yield return null;
			}
		}
	}
}
