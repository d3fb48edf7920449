/*
 * Destroys whatever collides with this object, and triggering objects on layers 9, 10, 13, 18 or
 * 19, sparing anything whose name contains "Boss".
 */
using UnityEngine;

public class EnvironmentDestroyer : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if(!collision.gameObject.name.Contains("Boss"))
            Destroy(collision.gameObject);        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.name.Contains("Boss"))
        {
            if (other.gameObject.layer == 9 ||      //Land
            other.gameObject.layer == 10 ||     //MilitaryBase
            other.gameObject.layer == 13 ||     //GarrisonBuilding
            other.gameObject.layer == 18 ||     //EnemySpawner
            other.gameObject.layer == 19)       //Enemy
            {
                Destroy(other.gameObject);

            }
            else if (other.gameObject.layer == 12)      //DestroyableItem
            {
                // Unity appends "(Clone)" to instantiated copies, so only spawned items on layer
                // 12 are removed and scene-placed ones stay.
                if (other.name.Contains("(Clone)"))
                    Destroy(other.gameObject);
            }
        }
    }

    private void DestroyEnemy()
    {

    }
}
