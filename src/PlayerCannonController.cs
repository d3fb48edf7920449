using System.Collections;
using UnityEngine;

/// <summary>
/// Fires the player's broadsides, the player-side counterpart of EnemyCannonController. Each side
/// fires from the "Player Ship Model" children "CannonR" + i / "CannonL" + i while its cannon sight
/// ("Cannon Sight Right" / "Cannon Sight Left") holds an enemy. The cannonball follows the crew
/// band (as Player's cannon power signs show) and ship abilities 4 (fire rate +25%), 6 (cannon
/// bomb) and 7 (fire cannonball) apply.
/// </summary>
public class PlayerCannonController : MonoBehaviour
{
    [Header("Cannonball")]
    // Indexed by cannon power: 0 = up to 100 sailors, 1 = up to 200, 2 = up to 300, 3 = more.
    [SerializeField] private GameObject[] _Cannonball;
    // Same bands, used instead of _Cannonball when ability 7 (fire cannonball) is on.
    [SerializeField] private GameObject[] _FireCannonball;
    // The "Radial Bomb" prefab a cannon bomb bursts into (ability 6).
    [SerializeField] private GameObject _RadialBomb;

    [Header("Effect")]
    [SerializeField] private GameObject _CannonSmoke;

    private Player _PlayerScript;
    private PlayerShipManager _PlayerShipManagerScript;
    private ShipData _ShipDataScript;
    private GameObject _PlayerShipModel;
    private GameObject _CannonSightRight;
    private GameObject _CannonSightLeft;
    private GameObject _CurrentCannonball;

    [Header("Ship status")]
    private int _ShipCannonLeft;
    private int _ShipCannonRight;
    private int _ShipLevel;
    private int _Shiptier;
    private float _ShipAttack;

    private float _CannonFireRate = 0.3f;
    private float _AllCannonFireRate = 1f;
    private bool _EnemyOnLeftSide;
    private bool _EnemyOnRightSide;

    [Header("Ability")]
    private bool _CannonBombEnabled;
    private bool _FireCannonballEnabled;

    void Awake()
    {
        StartScript();
    }

    void StartScript()
    {
        // PlayerShipManager (on the child "Player Ship") calls GetPlayerShipData from its own
        // Awake, which may come before this one, so both run these lookups once.
        if (_PlayerScript == null)
        {
            _PlayerScript = GetComponent<Player>();
            _PlayerShipManagerScript = getChildGameObject(gameObject, "Player Ship").GetComponent<PlayerShipManager>();

            //Cannon sight
            _CannonSightRight = getChildGameObject(gameObject, "Cannon Sight Right");
            _CannonSightLeft = getChildGameObject(gameObject, "Cannon Sight Left");
        }
    }

    void Start()
    {
        // Every Awake has run by now, so Player has its crew (a resumed survival run restores it
        // in LoadStatusFromShipManager) and the first cannonball matches it.
        ChangeCannonball();

        StartCoroutine(AutoFireRight());
        StartCoroutine(AutoFireLeft());
    }

    void FixedUpdate()
    {
        CheckEnemyInCannonSight();
    }

    void CheckEnemyInCannonSight()
    {
        //Check side right
        _EnemyOnRightSide = _CannonSightRight.GetComponent<CannonSight>()._OnOverlap;

        //Check side left
        _EnemyOnLeftSide = _CannonSightLeft.GetComponent<CannonSight>()._OnOverlap;
    }

    /// <summary>
    /// Takes the loaded ship's cannons, level, tier and attack from PlayerShipManager, and its
    /// abilities from the model's ShipData.
    /// </summary>
    public void GetPlayerShipData()
    {
        StartScript();

        _PlayerShipModel = _PlayerShipManagerScript.GetPlayerShipModel();
        _ShipDataScript = _PlayerShipModel.GetComponent<ShipData>();

        _ShipCannonLeft = _PlayerShipManagerScript._ShipCannonLeft;
        _ShipCannonRight = _PlayerShipManagerScript._ShipCannonRight;
        _ShipLevel = _PlayerShipManagerScript._ShipLevel;
        _Shiptier = _PlayerShipManagerScript._Shiptier;
        _ShipAttack = _PlayerShipManagerScript._ShipAttack;

        _CannonBombEnabled = _ShipDataScript._AbilityEnabled[6];
        _FireCannonballEnabled = _ShipDataScript._AbilityEnabled[7];

        CannonFireRateCalculate();
    }

    private void CannonFireRateCalculate()
    {
        // Same formula as the enemies: level 10 tier 1 gives 0.5 - 0.02 - 0.0666 = 0.4134 s
        // between shots and 0.9134 s between broadsides.
        _CannonFireRate = 0.5f - (_ShipLevel * 0.002f) - (_Shiptier * 0.0666f);
        _AllCannonFireRate = 1f - (_ShipLevel * 0.002f) - (_Shiptier * 0.0666f);

        // Ability 4 : FIRE RATE +25% (the intervals shrink to 80%)
        if (_ShipDataScript._AbilityEnabled[4])
        {
            _CannonFireRate *= 0.8f;
            _AllCannonFireRate *= 0.8f;
        }
    }

    /// <summary>
    /// Picks the cannonball for the crew band, as Player's cannon power signs light up: up to 100
    /// sailors, up to 200, up to 300, more.
    /// </summary>
    public void ChangeCannonball()
    {
        int cannonPower;

        if (_PlayerScript._Sailor <= 100)
        {
            cannonPower = 0;
        }
        else if (_PlayerScript._Sailor <= 200)
        {
            cannonPower = 1;
        }
        else if (_PlayerScript._Sailor <= 300)
        {
            cannonPower = 2;
        }
        else
        {
            cannonPower = 3;
        }

        if (_FireCannonballEnabled)
        {
            _CurrentCannonball = _FireCannonball[cannonPower];
        }
        else
        {
            _CurrentCannonball = _Cannonball[cannonPower];
        }
    }

    /// <summary>
    /// A cannon powerup crate: shots and broadsides come 20% sooner from the next shot on.
    /// </summary>
    public void IncreaseFireRate()
    {
        _CannonFireRate *= 0.8f;
        _AllCannonFireRate *= 0.8f;
    }

    IEnumerator AutoFireRight()
    {
        // loopFire is reset to 0 on every pass, so the loop only ends with the object.
        for (int loopFire = 0; loopFire < 1; loopFire = 0)
        {
            if (_EnemyOnRightSide)
            {
                // Every cannon fires, CannonR1 to CannonR(cannon amount).
                for (int i = 1; i <= _ShipCannonRight; i++)
                {
                    if (_PlayerScript._PlayerDie == false)
                    {
                        // With ability 6 each broadside opens with a cannon bomb from cannon 1.
                        FireCannonball("CannonR" + i, false, _CannonBombEnabled && i == 1);

                        //delay, read each shot so a fire rate powerup applies at once
                        yield return new WaitForSeconds(_CannonFireRate);
                    }
                }
            }

            //delay
            yield return new WaitForSeconds(_AllCannonFireRate);
        }
    }

    IEnumerator AutoFireLeft()
    {
        for (int loopFire = 0; loopFire < 1; loopFire = 0)
        {
            if (_EnemyOnLeftSide)
            {
                for (int i = 1; i <= _ShipCannonLeft; i++)
                {
                    if (_PlayerScript._PlayerDie == false)
                    {
                        FireCannonball("CannonL" + i, true, _CannonBombEnabled && i == 1);

                        yield return new WaitForSeconds(_CannonFireRate);
                    }
                }
            }

            //delay
            yield return new WaitForSeconds(_AllCannonFireRate);
        }
    }

    private void FireCannonball(string cannonName, bool leftSide, bool cannonBomb)
    {
        Vector3 cannonPosition = getChildGameObject(_PlayerShipModel, cannonName).transform.position;

        //fire
        GameObject cannonball = Instantiate(_CurrentCannonball, cannonPosition, Quaternion.identity);
        PlayerCannonball cannonballScript = cannonball.GetComponent<PlayerCannonball>();
        cannonballScript.GetSourceShip(gameObject, _ShipAttack);

        if (cannonBomb)
        {
            cannonballScript.SetCannonBomb(_RadialBomb);
        }

        Instantiate(_CannonSmoke, cannonPosition, Quaternion.identity);

        if (leftSide)
        {
            cannonballScript.MoveLeft();
        }
        else
        {
            cannonballScript.MoveRight();
        }
    }

    //return function
    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        // Returns the first match in depth-first order, or null if no child has that name.
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }
}
