/*
 * Drives an enemy ship's guns. FixedUpdate refreshes two side flags from the overlap state of the
 * "Cannon Sight Right" and "Cannon Sight Left" children, and the firing coroutines read those
 * flags on every cycle instead of sensing targets themselves. StartCannonAutoFire must run for
 * each ship before any shot is fired. It resolves the current ship model, derives the fire-rate
 * fields from its ShipData and picks the special shot by rarity. It then launches endless
 * coroutines for the left and right broadsides, plus bombs and special shots when they apply. Each
 * shot is spawned at a named cannon child of the ship model, tagged with this object as its
 * source, and given a direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCannonController : MonoBehaviour {

    /// <summary>
    /// Its _EnemyDie flag is checked before every shot, so a dead ship stops spawning projectiles
    /// while its coroutines keep looping.
    /// </summary>
    private Enemy _EnemyScript;
    private EnemyShipManager _EnemyShipManagerScript;

    [SerializeField]
    private GameObject _EnemyCannonball;

    [SerializeField]
    private GameObject _EnemyCannonball2;

    [SerializeField]
    private GameObject _EnemyCannonBomb;

    [SerializeField]
    private GameObject _EnemyCannonShark;

    /// <summary>
    /// Indexed by rarity in SetSpecialCannon: rare 6 to 9 use elements 1 to 4 and rare 10 or more
    /// use element 5, so at least six entries are needed; element 0 is not read here.
    /// </summary>
    [SerializeField]
    private GameObject[] _SpecialCannonball;

    [SerializeField]
    private GameObject _CannonSmoke;

    private GameObject _EnemyShipModel;
    private GameObject _CannonSightRight;
    private GameObject _CannonSightLeft;

    /// <summary>
    /// Base of the random per-cannon delay; CannonFireRateCalculate replaces this default.
    /// </summary>
    private float _CannonFireRate = 0.3f;
    /// <summary>
    /// Pause after each full broadside; each broadside coroutine reads it once when it starts.
    /// </summary>
    private float _AllCannonFireRate = 15f;
    /// <summary>
    /// Set on each physics step by CheckPlayerInCannonSight and read by the firing coroutines.
    /// </summary>
    private bool _EnemyOnLeftSide;
    private bool _EnemyOnRightSide;

    private int shipLevel;
    private int shiptier;

    /// <summary>
    /// Stays null for rarity below 6, which keeps StartFireSpecialCannonball from being started.
    /// </summary>
    private GameObject _CurrentSpecialCannonball;


    void Awake()
    {
        StartScript();
    }

    /// <summary>
    /// The null check lets both Awake and StartCannonAutoFire call this without repeating the child
    /// searches.
    /// </summary>
    void StartScript()
    {
        if (_EnemyScript == null)
        {
            _EnemyScript = GetComponent<Enemy>();
            _EnemyShipManagerScript = getChildGameObject(gameObject, "Enemy Ship").GetComponent<EnemyShipManager>();

            //Cannon sight
            _CannonSightRight = getChildGameObject(gameObject, "Cannon Sight Right");
            _CannonSightLeft = getChildGameObject(gameObject, "Cannon Sight Left");
        }
    }

    void FixedUpdate()
    {
        CheckPlayerInCannonSight();
    }

    /// <summary>
    /// Copies each sight's overlap flag on every FixedUpdate, so firing decisions lag by at most
    /// one physics step.
    /// </summary>
    void CheckPlayerInCannonSight()
    {
		//Check side right
        if (_CannonSightRight.GetComponent<CannonSight>()._OnOverlap == true)
        {
            _EnemyOnRightSide = true;
        }
        else
        {
            _EnemyOnRightSide = false;
        }

        //Check side left
        if (_CannonSightLeft.GetComponent<CannonSight>()._OnOverlap == true)
        {
            _EnemyOnLeftSide = true;
        }
        else
        {
            _EnemyOnLeftSide = false;
        }
    }

    /// <summary>
    /// Distance on the horizontal plane only, ignoring height: (0,0,0) and (3,9,4) give sqrt(9+16)
    /// = 5.
    /// </summary>
    float FindDistance(Vector3 Position1, Vector3 Position2) //find distance from two Ships as a maginitude
    {
        float distanceX = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float distanceZ = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);

        float finalDistance = Mathf.Sqrt(distanceX + distanceZ);

        return finalDistance;
    }


    /// <summary>
    /// Order matters: CannonFireRateCalculate must run before the coroutines start. AutoFireRight
    /// and AutoFireLeft read _AllCannonFireRate at start, and StartThrowingBomb reads shipLevel.
    /// </summary>
    public void StartCannonAutoFire()
    {
        StartScript();

        _EnemyShipManagerScript = getChildGameObject(gameObject, "Enemy Ship").GetComponent<EnemyShipManager>();
        _EnemyShipModel = _EnemyShipManagerScript.GetEnemyShip();
        CannonFireRateCalculate();
        SetSpecialCannon(_EnemyShipModel.GetComponent<ShipData>()._ShipRare);

        // Type 3 adds the bomb coroutine with three cannon pairs; apart from that, both branches
        // start the same coroutines.
        if (_EnemyShipManagerScript._ShipType == 3) //fire bomber
        {
            StartCoroutine(AutoFireRight(_EnemyShipManagerScript._ShipCannonRight));
            StartCoroutine(AutoFireLeft(_EnemyShipManagerScript._ShipCannonLeft));
            StartCoroutine(StartThrowingBomb(3));

            if (_CurrentSpecialCannonball != null)
            {
                // Integer half of the right cannon count, so 5 cannons give 2 special pairs and 1
                // cannon gives none.
                StartCoroutine(StartFireSpecialCannonball(_EnemyShipManagerScript._ShipCannonRight / 2));
            }
        }
        else // fire normal enemy
        {
            StartCoroutine(AutoFireRight(_EnemyShipManagerScript._ShipCannonRight));
            StartCoroutine(AutoFireLeft(_EnemyShipManagerScript._ShipCannonLeft));

            if (_CurrentSpecialCannonball != null)
            {
                StartCoroutine(StartFireSpecialCannonball(_EnemyShipManagerScript._ShipCannonRight / 2));
            }
        }
    }

    /// <summary>
    /// Rarity below 6 leaves the field as it was.
    /// </summary>
    private void SetSpecialCannon(int shipRare)
    {
        if (shipRare == 6)
        {
            _CurrentSpecialCannonball = _SpecialCannonball[1];
        }
        else if (shipRare == 7)
        {
            _CurrentSpecialCannonball = _SpecialCannonball[2];
        }
        else if (shipRare == 8)
        {
            _CurrentSpecialCannonball = _SpecialCannonball[3];
        }
        else if (shipRare == 9)
        {
            _CurrentSpecialCannonball = _SpecialCannonball[4];
        }
        else if (shipRare >= 10)
        {
            _CurrentSpecialCannonball = _SpecialCannonball[5];
        }
    }

    /// <summary>
    /// Higher level and tier shorten both delays. Level 10, tier 3: 0.5 - 0.02 - 0.1998 = 0.2802
    /// per cannon and 1 - 0.02 - 0.1998 = 0.7802 between broadsides.
    /// </summary>
    private void CannonFireRateCalculate()
    {
        shipLevel = _EnemyShipModel.GetComponent<ShipData>()._ShipLevel;
        shiptier = _EnemyShipModel.GetComponent<ShipData>()._ShipTier;

        //fire rate calculate
        _CannonFireRate = 0.5f - (shipLevel * 0.002f) - (shiptier * 0.0666f);
        _AllCannonFireRate = 1f - (shipLevel * 0.002f) - (shiptier * 0.0666f);
    }

    IEnumerator StartThrowingBomb(int cannonAmount)
    {
        // Below stage 7 the coroutine ends at once and no bombs are thrown.
        if (PlayerPrefs.GetInt("PlayingStage") >= 7)
        {
            WaitForSeconds cannonCooldown = new WaitForSeconds(2);
            // Integer arithmetic: level 25 gives 250 / 50 = 5, so 15 seconds between bomb volleys;
            // level 100 brings it to 0.
            WaitForSeconds allCannonCooldown = new WaitForSeconds(20 - (10 * shipLevel / 50));

            _EnemyShipModel = _EnemyShipManagerScript.GetEnemyShip();

            // The loop variable is reset on every pass, so this repeats until the coroutine is
            // stopped or the object is destroyed.
            for (int loopFire = 0; loopFire < 1; loopFire = 0)
            {
                // Bombs go out on both sides whenever either sight overlaps, one right and one
                // left per cannon index, 2 seconds apart.
                if (_EnemyOnRightSide || _EnemyOnLeftSide)
                {
                    for (int i = 1; i <= cannonAmount; i++)
                    {
                        if (_EnemyScript._EnemyDie == false)
                        {
                            //fire Right
                            GameObject cannonball = Instantiate(_EnemyCannonBomb, getChildGameObject(_EnemyShipModel, "CannonR" + i).transform.position,
                                new Quaternion(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), 1));

                            cannonball.GetComponent<EnemyCannonball>().GetSourceShip(gameObject);
                            Instantiate(_CannonSmoke, getChildGameObject(_EnemyShipModel, "CannonR" + i).transform.position, Quaternion.identity);
                            cannonball.GetComponent<EnemyCannonball>().MoveRight();

                            //fire Left
                            GameObject cannonball2 = Instantiate(_EnemyCannonBomb, getChildGameObject(_EnemyShipModel, "CannonL" + i).transform.position,
                                new Quaternion(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), 1));

                            cannonball2.GetComponent<EnemyCannonball>().GetSourceShip(gameObject);
                            Instantiate(_CannonSmoke, getChildGameObject(_EnemyShipModel, "CannonL" + i).transform.position, Quaternion.identity);
                            cannonball2.GetComponent<EnemyCannonball>().MoveLeft();
                        }

                        //delay
                        yield return cannonCooldown;
                    }
                }

                //delay
                yield return allCannonCooldown;
            }
        }
    }

    IEnumerator StartFireSpecialCannonball(int cannonAmount)
    {
        // Fixed timing: 3 seconds between pairs and 10 seconds between volleys, independent of
        // level.
        WaitForSeconds cannonCooldown = new WaitForSeconds(3);
        WaitForSeconds allCannonCooldown = new WaitForSeconds(10);

        _EnemyShipModel = _EnemyShipManagerScript.GetEnemyShip();

        for (int loopFire = 0; loopFire < 1; loopFire = 0)
        {
            if (_EnemyOnRightSide || _EnemyOnLeftSide)
            {
                for (int i = 1; i <= cannonAmount; i++)
                {
                    if (_EnemyScript._EnemyDie == false)
                    {
                        //fire Right
                        GameObject cannonball = Instantiate(_CurrentSpecialCannonball, getChildGameObject(_EnemyShipModel, "CannonR" + i).transform.position,
                            new Quaternion(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), 1));

                        cannonball.GetComponent<EnemyCannonball>().GetSourceShip(gameObject);
                        Instantiate(_CannonSmoke, getChildGameObject(_EnemyShipModel, "CannonR" + i).transform.position, Quaternion.identity);

                        //if sphere type then move else attach to ship
                        if (cannonball.GetComponent<EnemyCannonball>()._NonMovingType == false)
                        {
                            cannonball.GetComponent<EnemyCannonball>().MoveRight();
                        }
                        else
                        {
                            // Non-moving projectiles are parented to this enemy so they travel
                            // with it instead of being launched.
                            cannonball.transform.SetParent(transform);
                        }

                        //fire Left
                        GameObject cannonball2 = Instantiate(_CurrentSpecialCannonball, getChildGameObject(_EnemyShipModel, "CannonL" + i).transform.position,
                            new Quaternion(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), 1));

                        cannonball2.GetComponent<EnemyCannonball>().GetSourceShip(gameObject);
                        Instantiate(_CannonSmoke, getChildGameObject(_EnemyShipModel, "CannonL" + i).transform.position, Quaternion.identity);

                        //if sphere type then move else attach to ship
                        if (cannonball2.GetComponent<EnemyCannonball>()._NonMovingType == false)
                        {
                            cannonball2.GetComponent<EnemyCannonball>().MoveLeft();
                        }
                        else
                        {
                            cannonball2.transform.SetParent(transform);
                        }

                        //stop foor loop if attached to ship
                        if (cannonball2.GetComponent<EnemyCannonball>()._NonMovingType == true)
                        {
                            break;
                        }
                    }

                    //delay
                    yield return cannonCooldown;
                }
            }

            //delay
            yield return allCannonCooldown;
        }
    }

    IEnumerator AutoFireRight(int cannonAmount)
    {
        // Captured once, so a later change to _AllCannonFireRate does not reach a coroutine that
        // is already running.
        WaitForSeconds allCannonCooldown = new WaitForSeconds(_AllCannonFireRate);

        _EnemyShipModel = _EnemyShipManagerScript.GetEnemyShip();

        for (int loopFire = 0; loopFire < 1; loopFire = 0)
        {
            // Only the right sight matters here; AutoFireLeft mirrors this with the left sight and
            // the CannonL children.
            if (_EnemyOnRightSide)
            {
                // Every cannon fires, CannonR1 to CannonR(cannonAmount).
                for (int i = 1; i <= cannonAmount; i++)
                {
                    // When the ship is dead, both the shot and its delay are skipped, so the inner
                    // loop finishes at once and only the broadside pause remains.
                    if (_EnemyScript._EnemyDie == false)
                    {
                        //fire
                        GameObject Cannonball = Instantiate(_EnemyCannonball, getChildGameObject(_EnemyShipModel, "CannonR" + i).transform.position, Quaternion.identity);
                        Cannonball.GetComponent<EnemyCannonball>().GetSourceShip(gameObject);

                        Instantiate(_CannonSmoke, getChildGameObject(_EnemyShipModel, "CannonR" + i).transform.position, Quaternion.identity);
                        Cannonball.GetComponent<EnemyCannonball>().MoveRight();
                        // Random.Range on floats: with _CannonFireRate at 0.2802, each gap falls
                        // between 0.2802 and 0.7802 seconds.
                        WaitForSeconds cannonCooldown = new WaitForSeconds(Random.Range(_CannonFireRate, _CannonFireRate + 0.5f));//ranndon fast/slow cooldown
                        yield return cannonCooldown;
                    }
                }
            }

            //delay
            yield return allCannonCooldown;
        }
    }

    IEnumerator AutoFireLeft(int cannonAmount)
    {
        WaitForSeconds allCannonCooldown = new WaitForSeconds(_AllCannonFireRate);

        _EnemyShipModel = _EnemyShipManagerScript.GetEnemyShip();

        for (int loopFire = 0; loopFire < 1; loopFire = 0)
        {
            if (_EnemyOnLeftSide)
            {
                for (int i = 1; i <= cannonAmount; i++)
                {
                    if (_EnemyScript._EnemyDie == false)
                    {
                        //fire
                        GameObject Cannonball = Instantiate(_EnemyCannonball, getChildGameObject(_EnemyShipModel, "CannonL" + i).transform.position, Quaternion.identity);
                        Cannonball.GetComponent<EnemyCannonball>().GetSourceShip(gameObject);

                        Instantiate(_CannonSmoke, getChildGameObject(_EnemyShipModel, "CannonL" + i).transform.position, Quaternion.identity);
                        Cannonball.GetComponent<EnemyCannonball>().MoveLeft();
                        WaitForSeconds cannonCooldown = new WaitForSeconds(Random.Range(_CannonFireRate, _CannonFireRate + 0.5f));//ranndon fast/slow cooldown
                        yield return cannonCooldown;
                    }
                }
            }

            //delay
            yield return allCannonCooldown;
        }
    }


    //return function
    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Passing true includes inactive children, and the root itself is in the array, so the
        // root matches if it has the name.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        // Returns the first match in the order GetComponentsInChildren gives, or null when nothing
        // has the name.
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }
}
