using UnityEngine;

/// <summary>
/// The player's cannonball (tag "PlayerCannonball"). Its _Damage is the ship's attack times its
/// type; Enemy reads it on impact and scales it by distance. It flies out to the side it was fired
/// from, like EnemyCannonball, and is destroyed when it hits something or falls into the sea. A
/// cannon bomb (ability 6) also bursts into a Radial Bomb where it ends.
/// </summary>
public class PlayerCannonball : MonoBehaviour
{
    [SerializeField] private float _CannonballForceX = 6000;
    [SerializeField] private float _CannonballForceY;
    // Damage multiplier of this cannonball prefab: attack 10 with type 2 gives 20.
    [SerializeField] private int _Type = 1;
    [SerializeField] private GameObject _ExplosionFX;
    [SerializeField] private GameObject _WaterSplashFX;

    public float _Damage;

    private Rigidbody _RigidBody;
    private float _AngleShip;
    private GameObject _RadialBomb;
    private bool _UnderWater;

    void Awake()
    {
        _RigidBody = GetComponent<Rigidbody>();

        //hight force, as EnemyCannonball
        if (gameObject.transform.position.y <= 2)
        {
            _RigidBody.AddForce(new Vector3(0, 500, 500));
        }
        else if (gameObject.transform.position.y > 2)
        {
            _RigidBody.AddForce(new Vector3(0, 300, 500));
        }

        // An extra upward force set per prefab, added on top of the height-based force.
        _RigidBody.AddForce(transform.up * _CannonballForceY);
    }

    void FixedUpdate()
    {
        //Fall into the sea; the flag keeps it to one splash before Destroy takes effect
        if (transform.position.y < 0 && !_UnderWater)
        {
            _UnderWater = true;
            Instantiate(_WaterSplashFX, gameObject.transform.position, Quaternion.identity);
            BurstCannonBomb();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Takes the firing ship's heading and works out the damage; call before MoveLeft / MoveRight.
    /// </summary>
    public void GetSourceShip(GameObject sourceShip, float shipAttack)
    {
        _AngleShip = sourceShip.transform.eulerAngles.y;
        _Damage = shipAttack * _Type;
    }

    /// <summary>
    /// Makes this shot a cannon bomb that bursts into the given Radial Bomb prefab.
    /// </summary>
    public void SetCannonBomb(GameObject radialBomb)
    {
        _RadialBomb = radialBomb;
    }

    public void MoveLeft()
    {
        // Turned 90° from the ship's heading, to port.
        gameObject.transform.eulerAngles = new Vector3(0, _AngleShip - 90, 0);
        _RigidBody.AddForce(transform.forward * _CannonballForceX);
    }

    public void MoveRight()
    {
        // Turned 90° from the ship's heading, to starboard.
        gameObject.transform.eulerAngles = new Vector3(0, _AngleShip + 90, 0);
        _RigidBody.AddForce(transform.forward * _CannonballForceX);
    }

    private void OnCollisionEnter(Collision col)
    {
        // The ball leaves from inside the player's own hull, which it passes through.
        if (col.gameObject.CompareTag("Player"))
        {
            return;
        }

        Instantiate(_ExplosionFX, gameObject.transform.position, Quaternion.identity);
        BurstCannonBomb();
        Destroy(gameObject);
    }

    private void BurstCannonBomb()
    {
        if (_RadialBomb != null)
        {
            // Enemy takes half of the bomb's _Damage when the blast reaches it.
            GameObject radialBomb = Instantiate(_RadialBomb, gameObject.transform.position, Quaternion.identity);
            radialBomb.GetComponent<RadialBomb>()._Damage = _Damage;
            _RadialBomb = null;
        }
    }
}
