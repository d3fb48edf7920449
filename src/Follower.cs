/*
 * Each physics step moves this object to match the target on the chosen axes, optionally keeping
 * the offset recorded in Awake. _Target must be assigned before Awake runs.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
    [SerializeField] public Transform _Target;
    [SerializeField] private bool _FollowAxisX;
    [SerializeField] private bool _FollowAxisY;
    [SerializeField] private bool _FollowAxisZ;
    [SerializeField] private bool _EnableOffset;

    private Vector3 _Offset;

    private void Awake()
    {
        // The offset is captured once. For example, this object at (0,5,-10) and a target at the
        // origin give (0,5,-10), so following Z with the target at z=20 puts this object at z=10.
        _Offset = transform.position - _Target.position;
    }

    private void FixedUpdate()
    {
        FollowTarget();
    }

    private void FollowTarget()
    {
        if (_EnableOffset)
        {
            // Each axis is written separately from the current position, so an earlier axis change
            // is kept by the later ones.
            if (_FollowAxisX)
                transform.position = new Vector3(_Target.position.x + _Offset.x, transform.position.y, transform.position.z);
            if (_FollowAxisY)
                transform.position = new Vector3(transform.position.x, _Target.position.y + _Offset.y, transform.position.z);
            if (_FollowAxisZ)
                transform.position = new Vector3(transform.position.x, transform.position.y, _Target.position.z + _Offset.z);
        }
        else
        {
            if (_FollowAxisX)
                transform.position = new Vector3(_Target.position.x, transform.position.y, transform.position.z);
            if (_FollowAxisY)
                transform.position = new Vector3(transform.position.x, _Target.position.y, transform.position.z);
            if (_FollowAxisZ)
                transform.position = new Vector3(transform.position.x, transform.position.y, _Target.position.z);
        }
    }
}
