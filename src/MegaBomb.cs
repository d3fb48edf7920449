/*
 * Grows its sphere collider from radius 1 toward 165, closing a share of the remaining gap each
 * physics step.
 */
using UnityEngine;

public class MegaBomb : MonoBehaviour
{

    void Awake()
    {
        GetComponent<SphereCollider>().radius = 1;
    }
    void FixedUpdate()
    {
        GetComponent<SphereCollider>().radius = Mathf.Lerp(GetComponent<SphereCollider>().radius, 165, Time.deltaTime * 1);
    }

}
