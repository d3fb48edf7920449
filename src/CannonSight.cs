using UnityEngine;

/// <summary>
/// A ship's side sight, child "Cannon Sight Right" / "Cannon Sight Left". _OnOverlap is true while
/// a ship of the other side, an object tagged _TargetTag, is inside its trigger, and false once it
/// leaves. The enemies' sights keep "Player"; the player's sights are set to "Enemy".
/// </summary>
public class CannonSight : MonoBehaviour
{
    [SerializeField] private string _TargetTag = "Player";
    public bool _OnOverlap;

    private Collider _Target;

    private void FixedUpdate()
    {
        // A ship destroyed inside the sight never sends OnTriggerExit.
        if (_OnOverlap && _Target == null)
        {
            _OnOverlap = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag(_TargetTag))
        {
            _Target = other;
            _OnOverlap = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the other side leaving clears the flag; cannonballs passing through do not.
        if (other.gameObject.CompareTag(_TargetTag))
        {
            _OnOverlap = false;
        }
    }
}
