/*
 * Keeps the player ship's health and crew (sailor) counts, drives their bars, text and power
 * signs, and applies damage from cannonballs, collisions, sharks, bomb crates and grounding.
 * LoadStatusFromShipManager has to run once a ship is spawned: it fills _Ship, _PlayerShip and the
 * ship animator and starts health regeneration, and most damage and ability checks read the
 * ability flags on _Ship's ShipData. Damage ends up in DecreaseHealthPoint or
 * DecreaseHealthPointNoDamageText, which refresh the UI and call CheckIsDie, and that sets
 * _PlayerDie once and starts Dead. Ghost and immortal buffs are timed coroutines that share the
 * _IsBuff flag, and the crew count sets move speed, power signs and the cannonball type.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Methods fetch PlayerMoving, PlayerCannonController, Rigidbody, Collider and BoxCollider with
/// GetComponent, so these must sit on the same object, and the ship model must be a child named
/// Player Ship.
/// </summary>
public class Player : MonoBehaviour
{
    // For System.
    // UI
    [SerializeField]
    private Image _HealthPointBar;
    /// <summary>
    /// This trailing bar is eased toward the health fraction by FixedUpdate, so a hit shows at once
    /// on _HealthPointBar and then drains here.
    /// </summary>
    [SerializeField]
    private Image _HealthPointDamagedBar;
    [SerializeField]
    private Text _HealthPointText;
    /// <summary>
    /// Filled to _Sailor / _MaxSailor, a value from 0 to 1.
    /// </summary>
    [SerializeField]
    private Image _SailorBar;
    [SerializeField]
    private GameObject _ExplosionFX;
    [SerializeField]
    private GameObject _CrashFX;
    [SerializeField]
    private GameObject _RestorePanel;
    [SerializeField]
    private Text _RestorePointText;
    [SerializeField]
    private GameObject _SailorIncreaseAlertPanel;
    [SerializeField]
    private GameObject _SailorDecreaseAlertPanel;
    [SerializeField]
    private GameObject _CannonBuff;

    /// <summary>
    /// These are three crew-tier markers recoloured by UpdateSailorColorBar, white for each full
    /// hundred sailors above 100 and black otherwise.
    /// </summary>
    [SerializeField]
    private GameObject _CannonPowerSign1;
    [SerializeField]
    private GameObject _CannonPowerSign2;
    [SerializeField]
    private GameObject _CannonPowerSign3;
    // Remote Target
    [SerializeField]
    private GameObject _GroundCheckerFront;
    /// <summary>
    /// ChangeGroundCheckerPosition spaces the front, middle and back probes along the hull by ship
    /// tier, and CheckOnGround treats the ship as beached only when all three overlap.
    /// </summary>
    [SerializeField]
    private GameObject _GroundCheckerMiddle;
    [SerializeField]
    private GameObject _GroundCheckerBack;
    // Reference
    GameObject _PlayerShip;
    PlayerMoving _PlayerMoving;
    /// <summary>
    /// These and _PlayerShip are assigned by LoadStatusFromShipManager and are null before that
    /// call, so TiltShip, Dead and the material swaps need it to have run.
    /// </summary>
    PlayerShipManager _PlayerShipManager;
    Animator _PlayerShipAnimator;
    /// <summary>
    /// Found in Awake through a scene object named exactly Main Camera. It plays CameraShake on
    /// hits.
    /// </summary>
    Animator _MainCameraAnimator;
    // Status
    [Header("Status")]
    public float _MaxHealthPoint = 100;
    /// <summary>
    /// Kept as a float because over-time and grounding damage arrive in fractions. Healing clamps
    /// it to _MaxHealthPoint, and death pins it to 0.
    /// </summary>
    public float _HealthPoint;
    public float _Attack;
    public float _ShipSpeed;
    /// <summary>
    /// SetSailorSystem sets this to 400, and the power sign bands break at 100, 200 and 300.
    /// </summary>
    public float _MaxSailor;
    public float _Sailor;
    /// <summary>
    /// Set only by CheckIsDie. It stops regeneration, further damage, barrel healing and TiltShip.
    /// </summary>
    public bool _PlayerDie;
    /// <summary>
    /// Copied from PlayerShipManager. Tiers 1 to 3 pick the collider and ground probe layouts, and
    /// any other value leaves them as they were.
    /// </summary>
    public int _ShipTier;

    /// <summary>
    /// One instance is reused by every regeneration pass, which waits 3 seconds.
    /// </summary>
    WaitForSeconds _HealthPointRegenerateTime =  new WaitForSeconds(3.0f);
    /// <summary>
    /// OnGhost and OnImmortal share this, so both buffs last 5 seconds.
    /// </summary>
    WaitForSeconds _ImmortalDuration = new WaitForSeconds(5.0f);

    // CheckBased Variable
    // ++ Ability Effects Object
    [Header("Ability Effect")]
    [SerializeField]
    private GameObject _FreezeAura;
    [SerializeField]
    private GameObject _FireAura;
    [SerializeField]
    private GameObject _MegaBomb;
    [SerializeField]
    private GameObject _Barrier;
    [SerializeField]
    private GameObject _SharkBlock;
    [SerializeField]
    private Material _ImmortalMaterial;
    [SerializeField]
    private Material _GhostMaterial;
    [SerializeField]
    private GameObject _ImmortalFX;
    [SerializeField]
    private GameObject _GhostFX;

    // ++ 3DUI
    [Header("3DUI")]
    [SerializeField]
    GameObject _PlayerShipCanvas;
    [SerializeField]
    GameObject _DamageText;
    // Ability System
    GameObject _Ship;
    /// <summary>
    /// ChangeMaterial saves each renderer's original material array here, at the renderer's index
    /// in GetComponentsInChildren order, and RestoreMaterial puts it back from the same index.
    /// </summary>
    Material[][] _MaterialTemp;
    /// <summary>
    /// True while OnGhost or OnImmortal runs. While it is set, AbilityBlockingCheck will not start
    /// another ghost or immortal buff.
    /// </summary>
    bool _IsBuff;
    /// <summary>
    /// While set, OnSharkAttack returns without effect.
    /// </summary>
    bool _IsGhost;
    /// <summary>
    /// While set, DecreaseHealthPoint ignores every hit. DecreaseHealthPointNoDamageText does not
    /// check it.
    /// </summary>
    bool _IsImmortal;

    private void Awake()
    {
        _MainCameraAnimator = GameObject.Find("Main Camera").GetComponent<Animator>();
        _PlayerMoving = GetComponent<PlayerMoving>();
        UpdateSailorBar();
        UpdateSailorColorBar(); // ++ UI ColorBar
        // The crew starts full at 400 in wanted mode and at 100 otherwise. A resumed survival run
        // can overwrite it in LoadStatusFromShipManager.
        SetSailorSystem();
    }

    void FixedUpdate()
    {
        // Runs every physics step so the damaged bar eases smoothly.
        UpdateHealthPointDamagedBar();
    }

    void SetSailorSystem()
    {
        _MaxSailor = 400;
        if (GameController._WantedMode)
        {
            _Sailor = _MaxSailor;
        }
        else
        {
            _Sailor = 100;
        }
        UpdateSailorBar();
        UpdateSailorColorBar();
    }

    void UpdateHealthPointDamagedBar()
    {
        if(_HealthPointDamagedBar.fillAmount != _HealthPoint / _MaxHealthPoint)
        {
            // Each step Lerp by 0.05 closes 5% of the remaining gap: going from 1.0 toward 0.6,
            // the fills are 0.98, then 0.961, and so on, creeping toward the target.
            _HealthPointDamagedBar.fillAmount = Mathf.Lerp(_HealthPointDamagedBar.fillAmount, _HealthPoint / _MaxHealthPoint, 0.05f);
        }
    }

    void UpdateHealthPointBar()
    {
        // Snaps straight to the new fraction, unlike the eased damaged bar.
        _HealthPointBar.fillAmount = _HealthPoint / _MaxHealthPoint;
    }

    // PlayerShip's Base State Loading
    public void LoadStatusFromShipManager(GameObject ship)
    {
        // _Ship holds the ShipData ability flags, while the stats come from PlayerShipManager on
        // the child found next.
        _Ship = ship;
        // A child named exactly Player Ship must exist, inactive ones included, or the
        // GetComponent calls below have no object to work on.
        _PlayerShip = getChildGameObject(gameObject, "Player Ship");
        _PlayerShipManager = _PlayerShip.GetComponent<PlayerShipManager>();        
        _PlayerShipAnimator = _PlayerShip.GetComponent<Animator>();
        _MaxHealthPoint = _PlayerShipManager._ShipHealthPoint;
        _Attack = _PlayerShipManager._ShipAttack;
        _ShipSpeed = _PlayerShipManager._ShipSpeed;
        _ShipTier = _PlayerShipManager._Shiptier;
        GetComponent<PlayerMoving>().GetShipSpeed();
        if(GameController._SurvivalMode && PlayerPrefs.GetInt("SurvivalWaveCleared") > 0)
        {
            // Resuming a survival run after at least one cleared wave restores saved health and
            // crew, shown on the sailor bar and signs and applied to speed. A new run starts at
            // full health.
            _HealthPoint = PlayerPrefs.GetInt("SurvivalHealthPoint");
            _Sailor = PlayerPrefs.GetInt("SurvivalSailor");
            SetShipSpeed();
            UpdateSailorBar();
            UpdateSailorColorBar();
        }
        else
        {
            _HealthPoint = _MaxHealthPoint;
        }       
        Debug.Log("Player Status" +
                "\nMHP/HP " + _MaxHealthPoint + "/" + _HealthPoint +
                "\nATK " + _Attack +
                "\nSPD " + _ShipSpeed);
        // Order matters here: auras and regeneration read _Ship, set above, and the collider and
        // probe layouts read _ShipTier. Each call starts one more regeneration coroutine.
        CheckAuraAbility();
        StartCoroutine(HealthPointRegenerate());
        BoxColliderSizeControl();
        ChangeGroundCheckerPosition();
    }

    void IncreaseHealthPoint(int _RestorePoint)
    {
        // Heals by the amount but never past the max: at 95 of 100, healing 3 gives 98 and healing
        // 10 gives 100.
        if(_HealthPoint + _RestorePoint <= _MaxHealthPoint)
        {
            _HealthPoint += _RestorePoint;
        }
        else
        {
            _HealthPoint = _MaxHealthPoint;
        }
        UpdateHealthPointTextUI();
        UpdateHealthPointBar();
    }

    public void TakeHealthBarrel(int type)
    {
        // Barrels do nothing after death or game end.
        if(!_PlayerDie && !GameController._GameEnd)
        {
            int _RestorePoint;
            // Type 1 heals a quarter of max health, type 2 a half, and any other value the full
            // max, each rounded up. With max 130, type 1 gives ceil(32.5) = 33.
            if (type == 1)      // Small
                _RestorePoint = Mathf.CeilToInt(_MaxHealthPoint * 0.25f);
            else if (type == 2) // Medium
                _RestorePoint = Mathf.CeilToInt(_MaxHealthPoint * 0.50f);
            else                // Max
                _RestorePoint = Mathf.CeilToInt(_MaxHealthPoint);
            _HealthPoint += _RestorePoint;
            if (_HealthPoint > _MaxHealthPoint)
                _HealthPoint = _MaxHealthPoint;
            _RestorePanel.GetComponent<Fade>().FadeMeUptoDown(2);
            // The popup shows the nominal amount, even when the clamp above healed less.
            _RestorePointText.text = "+" + _RestorePoint;
            UpdateHealthPointTextUI();
            UpdateHealthPointBar();
        }
    }

    /// <summary>
    /// Heals 1% of max health, rounded up, and then waits 3 seconds, so the first tick lands at
    /// once. With ability 5 the rate is 1.5%. Max 150 gives ceil(1.5) = 2 per tick, or ceil(2.25) =
    /// 3 with the ability.
    /// </summary>
    IEnumerator HealthPointRegenerate()
    {
        // The ability flag is read once when the coroutine starts, so enabling it later does not
        // change the rate.
        if (!_Ship.GetComponent<ShipData>()._AbilityEnabled[5])
        {
            int InfinityLoop = 0;
            // InfinityLoop is reset to 0 each pass, so the _PlayerDie break is the only way out of
            // the loop.
            while (InfinityLoop < 1) // Do Not Use while(true)
            {
                if (_PlayerDie)
                    break;
                IncreaseHealthPoint(Mathf.CeilToInt(_MaxHealthPoint * 0.01f));
                yield return _HealthPointRegenerateTime;
                InfinityLoop = 0;
            }
        }
        else
        {
            int InfinityLoop = 0;
            while (InfinityLoop < 1) // Do Not Use while(true)
            {
                if (_PlayerDie)
                    break;
                IncreaseHealthPoint(Mathf.CeilToInt(_MaxHealthPoint * 0.01f * 1.5f)); // If Regenerator > Elite
                yield return _HealthPointRegenerateTime;
                InfinityLoop = 0;
            }
        }
    }

    // ++ Get DamageType Parameter to Adjust Damage Value
    public void DecreaseHealthPoint(float damage, int damageType)
    {
        // Nothing is taken while dead, after game end or while immortal.
        if (!_PlayerDie && !GameController._GameEnd && !_IsImmortal)
        {
            // Type 0 covers enemy cannonballs, sharks and bomb crates, and a blocking ability roll
            // can cancel it. Any other type, such as ramming, dock crashes, trigger cannonballs or
            // grounding, lands without a roll.
            if(damageType == 0/*EnemyAttack*/)
            {
                // A successful block skips the damage and the floating number alike.
                if (!AbilityBlockingCheck())
                {
                    _HealthPoint -= damage;
                    GenerateDamageText(damage);
                    UpdateHealthPointTextUI();
                    UpdateHealthPointBar();
                    CheckIsDie();
                }
            }
            else                    // EnvironmentEffect or else
            {
                _HealthPoint -= damage;
                GenerateDamageText(damage);
                UpdateHealthPointTextUI();
                UpdateHealthPointBar();
                CheckIsDie();
            }
        }
    }

    /// <summary>
    /// Used for the constant drain while touching the environment. It shows no floating number and
    /// ignores immortality, but it still respects death and game end.
    /// </summary>
    public void DecreaseHealthPointNoDamageText(float damage)
    {
        if (!_PlayerDie && !GameController._GameEnd)
        {
            _HealthPoint -= damage;
            UpdateHealthPointTextUI();
            UpdateHealthPointBar();
            CheckIsDie();
        }
    }

    void GenerateDamageText(float damage)
    {
        GameObject damageText = Instantiate(_DamageText);
        // Rounds up, so 12.3 damage shows as 13.
        damageText.GetComponent<Text>().text = Mathf.CeilToInt(damage).ToString(); // cut decimal points
        // SetParent keeps world placement, so the local position, rotation and scale are set
        // afterwards to put the number 4 units above the canvas origin at unit scale.
        damageText.transform.SetParent(_PlayerShipCanvas.transform);
        damageText.transform.localPosition = new Vector3(0, 4.0f, 0);
        damageText.transform.rotation = Quaternion.identity;
        damageText.transform.localScale = new Vector3(1,1,1);
    }

    bool AbilityBlockingCheck()
    {
        // Each ability rolls on its own, and more than one can fire in one call. Random.Range(0,
        // 100) returns 0 to 99, so > 90 passes on 9 of 100 values and > 95 on 4 of 100.
        bool canBlock = false;
        if (_Ship.GetComponent<ShipData>()._AbilityEnabled[11] && Random.Range(0, 100) > 90)
        {
            // Ability 11 drops a mega bomb at the ship and blocks the hit.
            Instantiate(_MegaBomb, transform.position, Quaternion.identity);
            canBlock = true;
        }
        if (_Ship.GetComponent<ShipData>()._AbilityEnabled[14] && Random.Range(0, 100) > 95 
            && !_IsBuff)
        {
            canBlock = true;
            StartCoroutine(OnGhost());
        }
        if (_Ship.GetComponent<ShipData>()._AbilityEnabled[17] && Random.Range(0, 100) > 95
            && !_IsBuff)
        {
            canBlock = true;
            StartCoroutine(OnImmortal());
        }
        return canBlock;
    }

    /// <summary>
    /// 1 is ghost, 2 is mega bomb and 3 is immortal; other values do nothing. Unlike the random
    /// blocks, this does not check _IsBuff.
    /// </summary>
    public void ActivateAbility(int type)
    {
        if (type == 1)
            StartCoroutine(OnGhost());
        if (type == 2)
            Instantiate(_MegaBomb, transform.position, Quaternion.identity);
        if (type == 3)
            StartCoroutine(OnImmortal());
    }

    void UpdateHealthPointTextUI()
    {
        // Both values are floored, so 0.4 health left reads HP 0/100 while the ship is still
        // alive.
        _HealthPointText.text = "HP " + Mathf.FloorToInt(_HealthPoint) + "/" + Mathf.FloorToInt(_MaxHealthPoint);
    }
    // Sailor System

    public void IncreaseSailor(float sailorAdded)
    {
        // The buff thresholds are checked with the uncapped sum before the cap below is applied.
        CheckCannonBuff(_Sailor, _Sailor + sailorAdded);
        if (_Sailor < _MaxSailor)
        {
            // Caps at _MaxSailor: at 380, adding 50 gives 400, not 430.
            if (_MaxSailor - _Sailor <= sailorAdded) // To Set Positive FloatNumber?
            {
                _Sailor = _MaxSailor;
            }
            else
            {
                _Sailor += sailorAdded;
            }
            // The popup shows the requested amount, not the capped gain.
            GenerateSailorAmountText(true, sailorAdded);
            SetShipSpeed();
            UpdateSailorBar();
            UpdateSailorColorBar(); // ++ UI Color Bar
            // A change in crew also changes the cannonball type.
            GetComponent<PlayerCannonController>().ChangeCannonball();
        }
    }

    public void DecreaseSailor(float sailorDead)
    {
        // Floors at 0: at 3, losing 5 gives 0. At 0 nothing happens, not even the popup.
        if (_Sailor > 0)
        {
            if (_Sailor >= sailorDead) // To Set Positive FloatNumber?
            {
                _Sailor -= sailorDead;
            }
            else
            {
                _Sailor = 0;
            }
            GenerateSailorAmountText(false, sailorDead);
            SetShipSpeed();
            UpdateSailorBar();
            UpdateSailorColorBar(); // ++ UI Color Bar
            GetComponent<PlayerCannonController>().ChangeCannonball();
        }
    }

    void SetShipSpeed()
    {
        // Passes the crew as a 0 to 100 percentage: 200 of 400 sends 50.
        _PlayerMoving.SetMoveSpeedBySailor((_Sailor / _MaxSailor) * 100);
    }

    void UpdateSailorBar()
    {
        _SailorBar.fillAmount = (_Sailor / _MaxSailor);
    }

    void UpdateSailorColorBar()
    {
        // One sign lights for each full hundred above 100. A crew of 150 lights one sign, 250
        // lights two and 301 lights all three. Exactly 100, 200 and 300 fall into the lower band.
        if (_Sailor <= 100)
        {
            _CannonPowerSign1.GetComponent<Image>().color = Color.black;
            _CannonPowerSign2.GetComponent<Image>().color = Color.black;
            _CannonPowerSign3.GetComponent<Image>().color = Color.black;
        }
        else if (_Sailor <= 200)
        {
            _CannonPowerSign1.GetComponent<Image>().color = Color.white;
            _CannonPowerSign2.GetComponent<Image>().color = Color.black;
            _CannonPowerSign3.GetComponent<Image>().color = Color.black;
        }
        else if (_Sailor <= 300)
        {
            _CannonPowerSign1.GetComponent<Image>().color = Color.white;
            _CannonPowerSign2.GetComponent<Image>().color = Color.white;
            _CannonPowerSign3.GetComponent<Image>().color = Color.black;
        }
        else
        {
            _CannonPowerSign1.GetComponent<Image>().color = Color.white;
            _CannonPowerSign2.GetComponent<Image>().color = Color.white;
            _CannonPowerSign3.GetComponent<Image>().color = Color.white;
        }
    }

    void CheckCannonBuff(float oldSailorAmount, float newSailorAmount)
    {
        // Spawns one buff effect when a gain reaches or passes 100 or 200. Only the first matching
        // threshold fires, so going from 90 to 210 spawns one effect, and reaching 300 or 400
        // spawns none.
        if(oldSailorAmount <= 100 && newSailorAmount >= 100)
        {
            Instantiate(_CannonBuff);
        }
        else if(oldSailorAmount <= 200 && newSailorAmount >= 200)
        {
            Instantiate(_CannonBuff);
        }
    }

    // Player Ship Dead
    void CheckIsDie()
    {
        // The _PlayerDie guard makes death run only once, even when several hits arrive together.
        if (_HealthPoint <= 0 && !_PlayerDie && !GameController._GameEnd)
        {
            _PlayerDie = true;
            // Health is pinned at 0 and shown again, so the bars and text never show a negative
            // value.
            _HealthPoint = 0;
            UpdateHealthPointTextUI();
            UpdateHealthPointBar();
            StartCoroutine(Dead());
        }
    }

    public void CrashBombCrate()
    {
        // A quarter of max health, sent as type 0, so blocking rolls and immortality can stop it.
        DecreaseHealthPoint(_MaxHealthPoint / 4, 0);
    }

    public void GetPowerUp()
    {
        GetComponent<PlayerCannonController>().IncreaseFireRate();
    }

    void OnCollisionEnter(Collision collision)
    {
        // Velocity is zeroed here and again at the end, so no branch leaves impact velocity on the
        // rigidbody.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (collision.gameObject.CompareTag("EnemyCannonball"))
        {
            // ++ Sonar
            if (_Ship.GetComponent<ShipData>()._AbilityEnabled[15] && (Random.Range(0, 100) > 80))
            {
                Instantiate(_Barrier, collision.transform.position, Quaternion.identity);
                return;
            }
            DecreaseHealthPoint(collision.gameObject.GetComponent<EnemyCannonball>()._Damage, 0);
            // The 5 sailors are lost even when a blocking roll or immortality stopped the damage.
            DecreaseSailor(5);
            _MainCameraAnimator.Play("CameraShake");
        }
        // Player has Collided with Enemy
        else if (collision.gameObject.CompareTag("Enemy") && collision.gameObject.name.Contains("Enemy"))
        {
            Instantiate(_CrashFX, transform.position, Quaternion.identity);
            // A dead enemy or the Ram ability (8) means no damage. Otherwise the hit costs 2% of
            // the enemy's attack as type 1, with no block roll.
            if (!collision.gameObject.GetComponent<Enemy>()._EnemyDie && 
                !_Ship.GetComponent<ShipData>()._AbilityEnabled[8]) // ++ Ram
            {
                DecreaseHealthPoint(collision.gameObject.GetComponent<Enemy>()._Attack * 0.02f,1);
            }
            // Quest type 16 is counted whether or not damage was taken. This needs a scene object
            // named Campaign with QuestEvent.
            GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(16, 1);
            TiltShip(collision.gameObject.transform.position);
        }
        // Player has Collided with MainEnvironment
        else if (collision.gameObject.CompareTag("MainEnvironment"))
        {
            _MainCameraAnimator.Play("CameraShake");
            // Docks, boats and rickety objects are destroyed on contact, cost 5% of max health and
            // count quest type 8. Any other environment only shakes the camera, warns and tilts
            // the ship.
            if (collision.gameObject.name.Contains("Dock") || collision.gameObject.name.Contains("Boat")
                || collision.gameObject.name.Contains("Rickety"))
            {
                DecreaseHealthPoint(_MaxHealthPoint * 0.05f, 1);
                Instantiate(_ExplosionFX, collision.transform.position, Quaternion.identity);
                GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(8, 1);
                Destroy(collision.gameObject);
            }
            GameObject.Find("UI").GetComponent<GameController>().AlertPanelAutoOnOff("Beware the ground",3.0f);
            TiltShip(collision.gameObject.transform.position);
        }
        else if(collision.gameObject.CompareTag("Wall"))
        {
            _MainCameraAnimator.Play("CameraShake");
            GameObject.Find("UI").GetComponent<GameController>().AlertPanelAutoOnOff("Back to mission area", 3.0f);
        }
        else if (collision.gameObject.CompareTag("EnemyChest"))
        {
            _MainCameraAnimator.Play("CameraShake");
            collision.gameObject.GetComponent<Chest>().ChestWreck();
        }
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
    }

    void TiltShip(Vector3 otherPosition)
    {
        if (!_PlayerDie)
        {
            // An obstacle at an equal or greater x tilts the ship left, and one at a smaller x
            // tilts it right.
            if (otherPosition.x >= transform.position.x)
            {
                _PlayerShipAnimator.Play("Ship-Tilted-Left");
            }
            else
            {
                _PlayerShipAnimator.Play("Ship-Tilted-Right");
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("MainEnvironment"))
        {
            // Each physics contact step drains max / 5000 health (0.02 for max 100). When all
            // three probes overlap, CheckOnGround adds the full max health on top.
            DecreaseHealthPointNoDamageText(_MaxHealthPoint / 5000);
            CheckOnGround();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("MainEnvironment"))
        {
            // Leaving the environment hides the ground warning shown on entry.
            GameObject.Find("UI").GetComponent<GameController>().AlertPanelOff();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger cannonballs that are not over-time hit once on entry as type 1, so with no block
        // roll. Over-time ones are handled in OnTriggerStay.
        if (other.gameObject.CompareTag("EnemyCannonball")
            && !other.gameObject.GetComponent<EnemyCannonball>()._OverTimeType)
        {
            DecreaseHealthPoint(other.gameObject.GetComponent<EnemyCannonball>()._Damage,1);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("EnemyCannonball")
            && other.gameObject.GetComponent<EnemyCannonball>()._OverTimeType)
        {
            // Over-time cannonballs deal 1% of their damage on each physics step the ship stays
            // inside: 50 damage drains 0.5 per step.
            DecreaseHealthPoint(other.gameObject.GetComponent<EnemyCannonball>()._Damage / 100, 1);
        }
    }
    #region coroutine
    IEnumerator Dead()
    {
        // Dying in the tutorial ends the tutorial as failed, and dying in any other scene ends the
        // game as lost.
        if(Application.loadedLevelName == "MapTutorial")
        {
            GameObject.Find("UI").GetComponent<GameController>().CallTutorialEnd(false);

        }
        else
        {
            GameObject.Find("UI").GetComponent<GameController>().GameEnd(false);
        }

        transform.SetParent(null);
        Instantiate(_ExplosionFX, transform.position, Quaternion.identity);
        // Random.Range(1, 3) with ints gives 1 or 2, choosing one of two wreck animations. It is
        // set only while the value is still 0.
        if (_PlayerShipAnimator.GetInteger("Ship Wreck") == 0)
        {
            _PlayerShipAnimator.SetInteger("Ship Wreck", Random.Range(1,3));
        } // Wreck Animation One Loop
        // The final wait is the coroutine's last step, so nothing follows it.
        yield return new WaitForSeconds(5.0f);
    }
    #endregion

    public bool GetPlayerDeadValue()
    {
        return _PlayerDie;
    }

    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Searches inactive objects and the root itself. The first match in hierarchy order wins,
        // and null means no match.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }

    // Sailor's +-UI Generate
    void GenerateSailorAmountText(bool increase, float sailorAmount)
    {
        
        // Each popup is instantiated at the top of the scene hierarchy, at the prefab's own
        // placement.
        if (!increase)
        {
            GameObject sailorAlert = Instantiate(_SailorDecreaseAlertPanel);
            sailorAlert.GetComponent<Text>().text = "SAILOR -" + sailorAmount;
        }
        else if (increase)
        {
            GameObject sailorAlert = Instantiate(_SailorIncreaseAlertPanel);
            sailorAlert.GetComponent<Text>().text = "SAILOR +" + sailorAmount;
        }
    }

    public void OnSharkAttack(int type, Transform sharkTransform)
    {
        // Ability 16 blocks 59 of 100 rolls (0 to 99, above 40) by attaching a shark block at the
        // ship's origin. Blocked and ghost attacks cause no tilt.
        if (_Ship.GetComponent<ShipData>()._AbilityEnabled[16]
            && Random.Range(0, 100) > 40)
        {
            GameObject sharkBlock = Instantiate(_SharkBlock, transform.position, Quaternion.identity);
            sharkBlock.transform.parent = transform;
            sharkBlock.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f); // local Position
            return;
        }

        if (_IsGhost)
        {
            return;
        }
        // Type 0 costs 100 sailors and 30% health, and type 1 costs 50 sailors and 10%. Other
        // types only tilt the ship. The health loss is type 0, so blocking rolls and immortality
        // can still stop it, but the crew loss always applies.
        if (type == 0) // Small / Human
        {
            DecreaseSailor(100);
            DecreaseHealthPoint(_MaxHealthPoint * 0.3f, 0);
            Instantiate(_ExplosionFX, transform.position, Quaternion.identity);
        }
        else if (type == 1) // Orca
        {
            DecreaseSailor(50);
            DecreaseHealthPoint(_MaxHealthPoint * 0.1f, 0);
            Instantiate(_ExplosionFX, transform.position, Quaternion.identity);
        }
        // This tilt does not go through TiltShip, so it plays without TiltShip's death check.
        if (sharkTransform.position.x >= transform.position.x)
        {
            _PlayerShipAnimator.Play("Ship-Tilted-Left");
        }
        else
        {
            _PlayerShipAnimator.Play("Ship-Tilted-Right");
        }
    }

    void CheckAuraAbility()
    {
        // Ability 12 switches on the freeze aura and ability 13 the fire aura, once at load;
        // nothing here switches them off.
        if (_Ship.GetComponent<ShipData>()._AbilityEnabled[12])
        {
            EnableFreezeAura();
        }
        if (_Ship.GetComponent<ShipData>()._AbilityEnabled[13])
            EnableFireAura();
    }

    void EnableFireAura()
    {
        _FireAura.active = true;
    }

    void EnableFreezeAura()
    {
        _FreezeAura.active = true;
    }

    /// <summary>
    /// For 5 seconds the ship turns ghostly: its collider becomes a trigger, so OnCollisionEnter
    /// stops firing and only trigger callbacks run, and sharks are ignored. The material swap and
    /// restore must pair up, because RestoreMaterial reads what ChangeMaterial saved.
    /// </summary>
    IEnumerator OnGhost()
    {
        _IsBuff = true;
        _IsGhost = true;
        Instantiate(_GhostFX, transform.position, Quaternion.identity);
        ChangeMaterial(_PlayerShip, _GhostMaterial);
        GetComponent<Collider>().isTrigger = true;
        yield return _ImmortalDuration;
        GetComponent<Collider>().isTrigger = false;
        Instantiate(_GhostFX, transform.position, Quaternion.identity);
        RestoreMaterial(_PlayerShip);
        _IsBuff = false;
        _IsGhost = false;
    }

    /// <summary>
    /// Blocks all DecreaseHealthPoint damage for 5 seconds. The effect is placed at the ship's
    /// origin as a child of it, and nothing here removes it.
    /// </summary>
    IEnumerator OnImmortal()
    {
        _IsBuff = true;
        _IsImmortal = true;
        GameObject immortalFX = Instantiate(_ImmortalFX, transform.position, Quaternion.identity);
        immortalFX.transform.parent = transform;
        immortalFX.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        immortalFX.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        yield return _ImmortalDuration;
        _IsBuff = false;
        _IsImmortal = false;
    }

    void ChangeMaterial(GameObject parent, Material newMat)
    {
        // k counts every renderer, skipped ones included, so slot k always matches the same
        // renderer when RestoreMaterial walks the same list in the same order.
        _MaterialTemp = new Material[50][];
        MeshRenderer[] meshRenderers = parent.GetComponentsInChildren<MeshRenderer>();
        int k = 0;
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            if (!(meshRenderer.gameObject.name.Contains("Shadow Plane")))
            {
                // Only slot 0 is assigned. Any other material slots stay empty until restored.
                Material[] materials = new Material[meshRenderer.materials.Length];
                // A renderer whose first material is RainWater_FX is left as it is, like the
                // shadow plane.
                if (meshRenderer.materials[0].name != "RainWater_FX")
                {
                    _MaterialTemp[k] = meshRenderer.materials;
                    materials[0] = newMat;
                    meshRenderer.materials = materials;
                }
            }
            k++;
        }
    }

    void RestoreMaterial(GameObject parent)
    {
        // Uses the same skip test as ChangeMaterial. Swapped renderers now hold the ghost material
        // in slot 0, so they pass and are restored, while RainWater_FX renderers still hold it and
        // stay skipped.
        MeshRenderer[] meshRenderers = parent.GetComponentsInChildren<MeshRenderer>();
        int k = 0;
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            if (!(meshRenderer.gameObject.name.Contains("Shadow Plane")) && meshRenderer.materials[0].name != "RainWater_FX")
            {
                meshRenderer.materials = _MaterialTemp[k];
            }
            k++;
        }
    }

    void BoxColliderSizeControl()
    {
        // The collider grows with tier. Tiers other than 1 to 3 keep the prefab's collider.
        if (_ShipTier == 1)
        {
            GetComponent<BoxCollider>().center = new Vector3(0,12.0f,0);
            GetComponent<BoxCollider>().size = new Vector3(6.0f,30.0f,17.0f);
        }
        else if (_ShipTier == 2)
        {
            GetComponent<BoxCollider>().center = new Vector3(0, 15.0f, 2.0f);
            GetComponent<BoxCollider>().size = new Vector3(9.0f, 35.0f, 30.0f);
        }
        else if(_ShipTier == 3)
        {
            GetComponent<BoxCollider>().center = new Vector3(0, 19.0f, 0);
            GetComponent<BoxCollider>().size = new Vector3(12.0f, 40.0f, 40.0f);
        }
    }

    void ChangeGroundCheckerPosition()
    {
        // The probes sit at local z offsets along the hull: tier 1 spans +5 to -7, tier 2 +10 to
        // -12 and tier 3 +10 to -16.
        if (_ShipTier == 1)
        {
            _GroundCheckerFront.transform.localPosition = new Vector3(0.0f, 0.0f, 5.0f);
            _GroundCheckerMiddle.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            _GroundCheckerBack.transform.localPosition = new Vector3(0.0f, 0.0f, -7.0f);
        }
        else if (_ShipTier == 2)
        {
            _GroundCheckerFront.transform.localPosition = new Vector3(0.0f, 0.0f, 10.0f);
            _GroundCheckerMiddle.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            _GroundCheckerBack.transform.localPosition = new Vector3(0.0f, 0.0f, -12.0f);
        }
        else if (_ShipTier == 3)
        {
            _GroundCheckerFront.transform.localPosition = new Vector3(0.0f, 0.0f, 10.0f);
            _GroundCheckerMiddle.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
            _GroundCheckerBack.transform.localPosition = new Vector3(0.0f, 0.0f, -16.0f);
        }
    }

    void CheckOnGround()
    {
        // Only when the front, middle and back probes all overlap is the ship beached. It then
        // takes its full max health as type 1 damage, which kills it unless it is immortal.
        if(_GroundCheckerFront.GetComponent<GroundChecker>()._OnOverlap
            && _GroundCheckerMiddle.GetComponent<GroundChecker>()._OnOverlap
            && _GroundCheckerBack.GetComponent<GroundChecker>()._OnOverlap)
        {
            DecreaseHealthPoint(_MaxHealthPoint, 1);
        }
    }
}
