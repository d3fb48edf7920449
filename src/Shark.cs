using UnityEngine;

/// <summary>
/// A shark (type 0) or orca (type 1) that ObstacleGenerator spawns ahead of the player. It swims
/// at the player on the water plane and attacks once on contact through Player.OnSharkAttack,
/// then dives away; one that never reaches the player is gone after _LifeTime seconds.
/// </summary>
public class Shark : MonoBehaviour
{
    [SerializeField] private int _Type;
    [SerializeField] private float _Speed = 40f;
    [SerializeField] private float _LifeTime = 15f;

    private GameObject _Player;
    private bool _Attacked;

    void Awake()
    {
        _Player = GameObject.Find("Player");
        Destroy(gameObject, _LifeTime);
    }

    void FixedUpdate()
    {
        if (!_Attacked)
        {
            // Height is kept, so the fin stays at the surface.
            Vector3 target = new Vector3(_Player.transform.position.x, transform.position.y, _Player.transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, target, _Speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            Attack(other.gameObject);
        }
    }

    void Attack(GameObject player)
    {
        // _Attacked keeps it to one bite before Destroy takes effect.
        if (!_Attacked)
        {
            _Attacked = true;
            player.GetComponent<Player>().OnSharkAttack(_Type, transform);
            Destroy(gameObject);
        }
    }
}
