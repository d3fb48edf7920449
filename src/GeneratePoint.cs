/*
 * Marks this spawn point as blocked while a layer 9 or 12 collider, other than an "Enemy Floor",
 * stays inside its trigger.
 */
using UnityEngine;

public class GeneratePoint : MonoBehaviour
{
    public bool _OnOverlap;

    private void OnTriggerStay(Collider other) {
        if (other.gameObject.layer == 9 || other.gameObject.layer == 12) {
            if (!other.name.Contains("Enemy Floor")) {
                _OnOverlap = true;
            }
        }    
    }

    /// <summary>
    /// Any exit clears the flag, even if another blocking collider is still inside.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        _OnOverlap = false;
    }
}
