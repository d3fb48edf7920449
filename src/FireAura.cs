/*
 * ChangeMaterial fills every material slot of each MeshRenderer under an object with one material,
 * skipping renderers on objects whose name contains "Shadow Plane".
 */
using UnityEngine;

public class FireAura : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        
    }

    private void ChangeMaterial(GameObject other, Material newMat)
    {
        MeshRenderer[] mesh = other.GetComponentsInChildren<MeshRenderer>();

        foreach (var item in mesh)
        {
            if (!item.gameObject.name.Contains("Shadow Plane"))
            {
                // A new array of the same length keeps the slot count unchanged.
                Material[] newMaterials = new Material[item.materials.Length];
                for (int i = 0; i < item.materials.Length; i++)
                {
                    newMaterials[i] = newMat;
                }
                item.materials = newMaterials;
            }
        }
    }
}
