using UnityEngine;

/// <summary>
/// A chest floating at sea (tag "EnemyChest"). Ramming it wrecks it: it blows up and drops its
/// gold, as BombCrate does.
/// </summary>
public class Chest : MonoBehaviour
{
    [SerializeField] private GameObject _ExplosionFX;
    [SerializeField] private GameObject _GoldDrop;
    // Gold pieces dropped when the chest is wrecked.
    [SerializeField] private int _GoldAmount = 10;

    public void ChestWreck()
    {
        Instantiate(_ExplosionFX, transform.position, Quaternion.identity);
        DropGold(_GoldAmount);
        Destroy(gameObject);
    }

    private void DropGold(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            float _RandomX = Random.Range(-10f, 10f);
            float _RandomZ = Random.Range(-10f, 10f);
            GameObject goldDrop = Instantiate(_GoldDrop);
            // Each drop lands up to 10 units away on x and z, at a fixed height of 1.
            goldDrop.transform.position = new Vector3(transform.position.x + _RandomX, 1.0f, transform.position.z + _RandomZ);
        }
    }
}
