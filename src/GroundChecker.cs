/*
 * Sets a flag while a layer 9 collider, other than an "Enemy Floor", stays in the trigger; any
 * exit clears it.
 */
using UnityEngine;

public class GroundChecker : MonoBehaviour
{
    public int PositionNumber;
    public bool _OnOverlap;

    private void OnTriggerStay(Collider other) {
        if (other.gameObject.layer == 9) {
            if (!other.name.Contains("Enemy Floor")) {
                _OnOverlap = true;
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        _OnOverlap = false;
    }
}
