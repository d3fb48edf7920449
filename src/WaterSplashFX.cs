/*
 * Destroys its own GameObject as soon as the component wakes.
 */
using UnityEngine;

public class WaterSplashFX : MonoBehaviour {
	void Awake () {
		Destroy(this.gameObject);
	}
}
