/*
 * Turns this object every physics step toward a target plus offset, optionally the object named
 * "Main Camera".
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform _Target;
    public bool _LookAtCamera;
    public Vector3 _Offset;

    private void Awake()
    {
        if (_LookAtCamera)
        {
            _Target = GameObject.Find("Main Camera").transform;
        }
    }

    private void FixedUpdate()
    {
        transform.LookAt(_Target.position + _Offset);
    }
}
