/*
 * Flags whether a collider stays inside this trigger; enemies skip flagged attack slots.
 */
using UnityEngine;

public class EnemyTargetPoint : MonoBehaviour {

    public bool _OnOverlap;
    
    void OnTriggerStay(Collider other)
    {
        _OnOverlap = true;
    }

    void OnTriggerExit(Collider other)
    {
        _OnOverlap = false;
    }

}
