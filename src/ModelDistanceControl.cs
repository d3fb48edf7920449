/*
 * Each physics step, hides mesh renderers that are at least 100 units from a target in the XZ
 * plane, and shows them again when nearer. It either tests the whole object by its own position,
 * or tests each direct child by the child's position. Each test switches every renderer beneath
 * the object or child.
 */
using UnityEngine;

public class ModelDistanceControl : MonoBehaviour
{

    [SerializeField] private Transform _Target;
    [SerializeField] private bool _CheckFromChild;
    /// <summary>
    /// The test uses &gt;=, so exactly 100 units counts as far and hides.
    /// </summary>
    private float _ActiveDistance = 100f;
    private void FixedUpdate()
    {
        if (!_CheckFromChild)
        {
            CheckDistanceFromParent();
        }
        else
        {
            CheckDistanceFromChild();
        }

    }

    private void CheckDistanceFromParent()
    {
        if (FindDistance(this.transform.position, _Target.position) >= _ActiveDistance)
        {
            SetChildMeshRenderer(gameObject, false); ;
        }
        else
        {
            SetChildMeshRenderer(gameObject, true);
        }
    }

    private void CheckDistanceFromChild()
    {
        // Iterates direct children only; deeper renderers follow their direct child's position.
        foreach (Transform child in this.transform)
        {
            if (FindDistance(child.position, _Target.position) >= _ActiveDistance)
            {
                SetChildMeshRenderer(child.gameObject, false); ;
            }
            else
            {
                SetChildMeshRenderer(child.gameObject, true);
            }
        }
    }

    private void SetChildMeshRenderer(GameObject GOJ, bool active)
    {
        MeshRenderer[] meshRenderer = GOJ.GetComponentsInChildren<MeshRenderer>();

        // Skips renderers already in the wanted state and sets every other one.
        foreach (MeshRenderer mr in meshRenderer)
        {
            if (mr.enabled == active)
                continue;
            mr.enabled = active;
        }
    }

    /// <summary>
    /// Height is ignored: (0,50,0) and (60,0,80) are 100 apart, so they count as far.
    /// </summary>
    private float FindDistance(Vector3 Position1, Vector3 Position2)
    {
        float distanceX = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float distanceZ = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        float distance = Mathf.Sqrt(distanceX + distanceZ);

        return distance;
    }
}
