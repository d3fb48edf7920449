/*
 * Flies an enemy cannonball fired by a ship and removes it on its first collision. Awake applies a
 * lift force chosen by spawn height. GetSourceShip must then be called to record the ship's
 * heading and derive _Damage from its Enemy _Attack, before MoveLeft or MoveRight pushes the ball
 * sideways from that heading. FixedUpdate damps horizontal speed once the ball drops below y 0 and
 * spawns a single splash.
 */
using UnityEngine;

public class EnemyCannonball : MonoBehaviour
{
    [SerializeField] private float _CannonballForceX = 6000;
    [SerializeField] private float _CannonballForceY;
    [SerializeField] private int _Type = 1;
    [SerializeField] private int _SpecialType = 1;
    [SerializeField] private GameObject _ExplosionFX;
    [SerializeField] private GameObject _WaterSplashFX;

    //Other type
    [SerializeField] public bool _OverTimeType;
    [SerializeField] public bool _NonMovingType;

    private GameObject _SourceShip;
    private Rigidbody _RigidBody;

    public float _Damage;

    private float _AngleShip;
    private EnemyCannonController _EnemyConnonControllerScript;
    private bool _UnderWater;
    private GameObject _Player;

    void Awake()
    {
        //Player game object
        _Player = GameObject.Find("Player");

        _RigidBody = GetComponent<Rigidbody>();

        //hight force
        if (gameObject.transform.position.y <= 2)
        {
            _RigidBody.AddForce(new Vector3(0, 500, 500));
        }
        else if (gameObject.transform.position.y > 2)
        {
            _RigidBody.AddForce(new Vector3(0, 300, 500)); ;

        }

        _RigidBody.AddForce(transform.up * _CannonballForceY);

    }

    void FixedUpdate()
    {
        // Adjust x Y Position
        if (transform.position.y < 0)
        {
            //Adjust velocity
            _RigidBody.velocity = Vector3.Lerp(_RigidBody.velocity, new Vector3(0,_RigidBody.velocity.y, 0), 0.1f);
        }

        //Play sound effect and water splash when cannon ball underwater
        if (transform.position.y < 0 && !_UnderWater)
        {
            _UnderWater = true;
            Instantiate(_WaterSplashFX, gameObject.transform.position, Quaternion.identity);
        }

        //Set cannon ball fix position
        if (_SpecialType == 5)
        {
            // Special type 5 is held at y 0 every step, so it slides along the surface.
            SetWavePositionType();
        }
    }

    public void MoveLeft()
    {
        // Depends on _AngleShip from GetSourceShip; otherwise the ball is aimed relative to a
        // heading of 0.
        gameObject.transform.eulerAngles = new Vector3(0, _AngleShip - 90, 0);
        _RigidBody.AddForce(transform.forward * _CannonballForceX);
    }

    public void MoveRight()
    {
        gameObject.transform.eulerAngles = new Vector3(0, _AngleShip + 90, 0);
        // The two negations cancel, so this pushes along the new forward, 90 degrees to the right
        // of the ship's heading.
        _RigidBody.AddForce(-transform.forward * -_CannonballForceX);
    }

    private void OnCollisionEnter(Collision col)
    {
        // An enemy ball sinks nothing for the player: quest type 6 counts in Enemy, where a player
        // cannonball sinks a ship.
        Instantiate(_ExplosionFX, gameObject.transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public void GetSourceShip(GameObject sourceShip)
    {
        _SourceShip = sourceShip;
        _AngleShip = _SourceShip.transform.eulerAngles.y;

        GetDamage();
    }

    void GetDamage()
    {
        //Get damage
        if (_SpecialType > 0)
        {
            _Damage = (_SourceShip.GetComponent<Enemy>()._Attack * _SpecialType);
        } else if (_Type > 0)
        {
            _Damage = (_SourceShip.GetComponent<Enemy>()._Attack * _Type);
        } else
        {
            _Damage = _SourceShip.GetComponent<Enemy>()._Attack;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name.Contains("FX_Mega Bomb"))
        {
            Instantiate(_ExplosionFX, gameObject.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    private void SetWavePositionType()
    {
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }
}
