/*
 * Each physics step copies the target's Z position onto this object, keeping its own X and Y.
 */
using UnityEngine;

public class FollowTargetAxis : MonoBehaviour
{
    public Transform _TargetAxisZ;
    private void FixedUpdate()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, _TargetAxisZ.position.z);
    }
}
