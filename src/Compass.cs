using UnityEngine;

/// <summary>
/// The player's compass ("Player Compass"): each physics step it turns on the water plane to point
/// at its target, the finish line in campaign mode or the boss once it appears.
/// </summary>
public class Compass : MonoBehaviour
{
    private Transform _Target;

    private void FixedUpdate()
    {
        // No target yet (survival before the boss) or the target is gone: the needle stays put.
        if (_Target != null)
        {
            PointToTarget();
        }
    }

    public void SetTarget(Transform target)
    {
        _Target = target;
    }

    private void PointToTarget()
    {
        // Flattened so the needle only turns about y.
        Vector3 _TargetDirection = new Vector3(_Target.position.x - transform.position.x, 0, _Target.position.z - transform.position.z);
        transform.rotation = Quaternion.LookRotation(_TargetDirection);
    }
}
