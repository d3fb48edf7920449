/*
 * Turns a crate into an explosion on contact. An object named Player gets CrashBombCrate, and a
 * hit tagged PlayerCannonball scatters five gold drops; in both cases the crate is destroyed.
 */
using UnityEngine;

public class BombCrate : MonoBehaviour {

    [SerializeField] private GameObject _ExplosionFX;
    [SerializeField] private GameObject _GoldDrop;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Player")
        {
            Instantiate(_ExplosionFX, transform.position, Quaternion.identity);
            collision.gameObject.GetComponent<Player>().CrashBombCrate();
            Destroy(gameObject);
        }
        else if (collision.gameObject.CompareTag("PlayerCannonball"))
        {
            Instantiate(_ExplosionFX, transform.position, Quaternion.identity);
            DropGold(5);
            Destroy(gameObject);
        }
    }

    private void DropGold(int amount)
    {
        // DropGold(5) spawns five drops.
        for(int i = 0; i < amount; i++)
        {
            // Each drop lands at height 1, within 10 units of the crate on both x and z, so two
            // drops may overlap.
            float _RandomX = UnityEngine.Random.Range(-10f, 10f);
            float _RandomZ = UnityEngine.Random.Range(-10f, 10f);
            GameObject goldDrop = Instantiate(_GoldDrop);
            goldDrop.transform.position = new Vector3(transform.position.x + _RandomX, 1.0f, transform.position.z + _RandomZ);
        }
    }
}
