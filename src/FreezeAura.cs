/*
 * When an object tagged Enemy enters this trigger, spawns the snowflake effect at its position. It
 * then replaces all mesh materials under that object with the material at Resources path
 * "Materials/Freeze", except on objects named with "Shadow Plane" or "Sail".
 */
using UnityEngine;

public class FreezeAura : MonoBehaviour
{
    [SerializeField] private GameObject _SnowFlakeFX;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            Instantiate(_SnowFlakeFX, other.transform.position, Quaternion.identity);
            // The material is loaded on each entry. If it is missing, Resources.Load returns null
            // and every affected slot is set to null.
            ChangeMaterial(other.gameObject, Resources.Load("Materials/Freeze") as Material);
        }
    }

    private void ChangeMaterial(GameObject other, Material newMat)
    {
        MeshRenderer[] mesh = other.GetComponentsInChildren<MeshRenderer>();
        
        foreach (var item in mesh)
        {            
            if (!item.gameObject.name.Contains("Shadow Plane") && !item.gameObject.name.Contains("Sail"))     //Never change material here!!
            {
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
