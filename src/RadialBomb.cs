/*
 * Grows the blast object toward scale 300, then removes it.
 */
using UnityEngine;

public class RadialBomb : MonoBehaviour {

    public float _Damage;  
    Vector3 _TargetScale = new Vector3(300,300,300);

	void FixedUpdate () {
        transform.localScale = Vector3.Lerp(transform.localScale, _TargetScale, Time.deltaTime * 2f);

        // Lerp only approaches 300, so the object is removed once its scale passes 250.
        if (transform.localScale.x > 250)
        {
            Destroy(gameObject);
        }
	}
}
