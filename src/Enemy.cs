/*
 * Runs one enemy ship's whole life: its combat stats, the damage it takes, the rewards when it
 * sinks and, for civilian ships, a timed capture. LoadStatusFromShipManager reads the child "Enemy
 * Ship" EnemyShipManager. It scales the stats by _Type and stage, and sets the health values and
 * bars that damage handling and the per-step bar updates use. Every damage source (collisions,
 * triggers, the burn coroutine) goes through DecreaseHealthPoint, and a fatal hit starts the Dead
 * coroutine, which pays out score, gold, items, sailors and quest progress. For a civilian, Dead
 * switches FixedUpdate into capture mode, where staying near the player counts a timer down to a
 * saved ship reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Enemy is attached all type of enemy such as warship, pirate, boss, chest box
/// </summary>

public class Enemy : MonoBehaviour
{
    [Header("Script")]
    private GameController _GameControllerScript;
    private EnemyManager _EnemyManagerScript;
    private Player _PlayerScript;

    [Header("Effect")]
    [SerializeField] private GameObject _ExplosionFX;
    [SerializeField] private GameObject _Item;
    [SerializeField] private GameObject _GoldDrop;

    [Header("UI")]
    [SerializeField] private GameObject _EnemyCanvas;
    [SerializeField] private GameObject _DamageText;
    [SerializeField] private GameObject _HealthPointPanel;
    [SerializeField] private Image _HealthPointBar;
    [SerializeField] private Image _HealthPointFollowBar;
    [SerializeField] private Text _HealthPointText;

    [Header("Capture")]
    [SerializeField] private GameObject _CapturePanel;
    [SerializeField] private Image _CaptureBar;
    [SerializeField] private Text _CaptureStatusText;
    [SerializeField] private GameObject _CaptureRadius;

    [Header("Audio")]
    [SerializeField] private AudioClip _CaptureSuccessSFX;

    [Header("Gameobject")]
    private GameObject _Player;
    /// <summary>
    /// Child object named "Enemy Ship", found by LoadStatusFromShipManager; its EnemyShipManager
    /// supplies the base stats, tier and ship data used here.
    /// </summary>
    public GameObject _EnemyShipParent;
    private Animator _Animator;
    
    [Header("Status variable")]
    public float _Level = 1;
    public float _HealthPoint;
    public float _MaxHealthPoint = 100;
    public float _Attack;
    public float _Speed;
    public bool _EnemyDie = false;
    public int _Type; // 0 = Civilians, 1 = Pirate, 2 = Mutinear, 3 = Boss

    [Header("Stage info variable")]
    private int _PlayingStage;
    /// <summary>
    /// Ship tier drives the collider size, the civilian score, the item roll and the civilian
    /// capture time.
    /// </summary>
    private int _Shiptier;

    [Header("Ability variable")]
    private WaitForSeconds _BurnDelay = new WaitForSeconds(0.5f);

    [Header("Capture variable")]
    private float _CaptureCooldown = 3;
    private bool _CaptureActivated = false;
    private bool _CaptureSuccess = false;
    private bool _Capturing = false;
    private float _TimerCooldown;

    [Header("Immortal on start")]
    private bool _Immortal = true;
    private float _ImmortalDelay = 5;

    //Ohter variable**********
    private bool _StayBurnArea;
    private bool _Burning;

    /// <summary>
    /// _Type is read here before any status loading, so it must already be set on the prefab for
    /// the boss compass and the immortality choice to apply.
    /// </summary>
    private void Awake()
    {
        //Get game objcet
        _Player = GameObject.Find("Player");

        //Get component
        _PlayerScript = GameObject.Find("Player").GetComponent<Player>();

        //Set enemy standing direction
        transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);

        //Point player compass to boss
        if(_Type == 3)
        {
            SetPlayerCompass();
        }

        SetImmortal();
    }

    /// <summary>
    /// Both bars ease toward their targets rather than jumping, so the follow bar trails the
    /// instant health bar after each hit.
    /// </summary>
    private void FixedUpdate()
    {
        //Update healthpoint follow bar
        if (_HealthPointFollowBar.fillAmount != _HealthPoint / _MaxHealthPoint && !_CaptureActivated)
        {
            // Moves 5% of the remaining gap per physics step, so the bar only approaches the
            // ratio. The inequality check stops updating once the floats match; the update is
            // skipped during capture, when the health panel is hidden.
            _HealthPointFollowBar.fillAmount = Mathf.Lerp(_HealthPointFollowBar.fillAmount, (_HealthPoint / _MaxHealthPoint), 0.05f);
        }

        if(_Type == 0)
        {
            //Update capture bar
            if (_CaptureBar.fillAmount != 1 - (_TimerCooldown / _CaptureCooldown) && _CaptureActivated && !_CaptureSuccess)
            {
                // Target fill is the elapsed share of the capture time: with a 6-second cooldown
                // and 4.5 seconds left, the target is 1 - 0.75 = 0.25.
                _CaptureBar.fillAmount = Mathf.Lerp(_CaptureBar.fillAmount, 1 - (_TimerCooldown / _CaptureCooldown), 0.2f);
            }

            if(_CaptureActivated == true  && _CaptureSuccess == false)
            {
                // Capture progress is driven from the physics step, so the Time.deltaTime inside
                // OnCapture is the fixed timestep here.
                OnCapture();

            }
        }
    }

    /// <summary>
    /// Returns false when the enemy was removed instead of set up. Destroy only takes effect at the
    /// end of the frame, so a caller must check the result rather than use the object.
    /// </summary>
    public bool LoadStatusFromShipManager()
    {
        if(GameController._SurvivalMode)
        {
            // In survival mode, idle-type ships are removed before they are counted by the Enemy
            // Manager.
            if(GetComponent<EnemyMoving>()._IdleType)
            {
                Destroy(gameObject);
                return false;
            }
        }

        //Find game controller script
        _GameControllerScript = GameObject.Find("UI").GetComponent<GameController>();
        GameObject.Find("Enemy Manager").GetComponent<EnemyManager>().IncreaseEnemyAmountInstage();

        _EnemyShipParent = getChildGameObject(gameObject, "Enemy Ship");

        // A boss reports to the shared screen-space boss bar instead of its own canvas, so all
        // three health widgets are rebound to those scene objects.
        if(_Type == 3)
        {
            GameObject.Find("UI").GetComponent<WorldObjectDetector>().AssignWorldObjectToDetectList();
            GameObject.Find("Boss HealthPoint Bar").GetComponent<Fade>().FadeMeUp();
            _HealthPointBar = GameObject.Find("Boss HealthPoint Progress Bar").GetComponent<Image>();
            _HealthPointFollowBar = GameObject.Find("Boss HealthPoint Progress Follow Bar").GetComponent<Image>();
            _HealthPointText = GameObject.Find("Boss HP Text").GetComponent<Text>();
        }
        else
        {
            // Non-boss ships keep the serialized _HealthPointBar and only look up their follow bar
            // inside their own hierarchy.
            _HealthPointFollowBar = getChildGameObject(gameObject, "Enemy Health Point Follow Bar").GetComponent<Image>();
        }

        _Animator = _EnemyShipParent.GetComponent<Animator>();
        _PlayingStage = PlayerPrefs.GetInt("PlayingStage");
        _Shiptier = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipDataScript._ShipTier;

        if (_Type == 1) // Pirate
        {
            // Pirate example: ship attack 100 and health 200 give _Attack 3 + 3 = 6 and
            // _MaxHealthPoint 600.
            _Level = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipLevel;
            _Attack = 3 + (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.03f);
            _Speed = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipSpeed * 1.0f;
            _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * 3.0f;
        }
        else if (_Type == 2) // Mutinear
        {
            _Level = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipLevel;
            _Attack = 4 + (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.02f);
            _Speed = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipSpeed * 1.5f;
            _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * 4.0f;
        }
        else if (_Type == 3) // Boss
        {
            _Level = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipLevel;
            _Speed = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipSpeed * 2.0f;

            // The boss branches are checked in order: tutorial first, then wanted mode, then the
            // stage bands 1–4, 5–8, 9–12 and above.
            if (Application.loadedLevelName == "MapTutorial" || GameController._TutorialMode)
            {
                _Attack = 7 + (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.015f);
                _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * 0.35f;
            }
            else if (GameController._WantedMode)
            {
                // Stored wanted value plus 10 as a percentage: a stored 20 gives 30, so stats
                // scale by 0.30. At stage 5, health becomes ship health × 15 × 0.30 = 4.5 × ship
                // health.
                float _TotalBonus = PlayerPrefs.GetInt("Wanted" + _PlayingStage) + 10;

                _Attack = 15 + ((_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.30f) * (_TotalBonus / 100));
                _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * (10 + _PlayingStage) * (_TotalBonus / 100);
            }
            else if (_PlayingStage <= 4)
            {
                //L1 เพิ่ม ค่าพลัง 2% เลือด รันละ 3
                _Attack = 5 + (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.02f);
                _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * (3 + _PlayingStage);
            }
            else if (_PlayingStage <= 8)
            {
                //L2 เพิ่ม ค่าพลัง 3%
                _Attack = 20 + (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.03f);
                // Stage 6 example: the multiplier is 4 + 6 = 10, so the boss has ten times the
                // ship's base health.
                _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * (4 + _PlayingStage);
            }
            else if (_PlayingStage <= 12)
            {
                //L3 เพิ่ม ค่าพลัง 4%
                _Attack = 50 + (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.04f);
                _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * (5 + _PlayingStage);
            }
            else
            {
                //L4 เพิ่ม ค่าพลัง 5%
                _Attack = 100 + (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.05f);
                _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint * (6 + _PlayingStage);
            }
        }
        else if (_Type == 0) // Civilian Ship
        {
            // Civilians have no _Level set here, so they keep the serialized default.
            _Attack = (_EnemyShipParent.GetComponent<EnemyShipManager>()._ShipAttack * 0.075f);
            _Speed = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipSpeed * 1.5f;
            _MaxHealthPoint = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipHealthPoint;
        }

        // Every type starts at full health, and the NavMeshAgent speed, text, bar, collider and
        // capture time are refreshed from the new values. The collider and capture time need
        // _Shiptier, which is read above.
        _HealthPoint = _MaxHealthPoint;
        Debug.Log(gameObject.name + " Enemy Status\nHP " + _HealthPoint + "\nATK " + _Attack + "\nSPD " + _Speed);

        GetComponent<UnityEngine.AI.NavMeshAgent>().speed = _Speed;
        UpdateHealthPointText();
        UpdateHealthPointBar();
        BoxColliderSizeControl();
        GetCaptureCooldown();

        return true;
    }

    public void DecreaseHealthPoint(float damage)
    {
        // One gate for all damage: a sunk ship, an ended game or a boss still in its start-up
        // immunity ignores hits entirely, including the damage text.
        if (!_EnemyDie && !GameController._GameEnd && !_Immortal)
        {
            ShowEnemyCanvas();
            _HealthPoint -= damage;
            GenerateDamageText(damage);
            // Death is checked before the UI refresh so a killing blow shows 0 rather than a
            // negative value.
            CheckIsDie();
            UpdateHealthPointText();
            UpdateHealthPointBar();
        }
    }

    private void SetImmortal()
    {
        if(_Type == 3)
        {
            StartCoroutine(WaitImmortal());
        }
        else
        {
            _Immortal = false;
        }
    }

    /// <summary>
    /// Boss immunity lasts five seconds from Awake, covering the time it spawns and appears.
    /// </summary>
    private IEnumerator WaitImmortal()
    {
        yield return new WaitForSeconds(_ImmortalDelay);
        _Immortal = false;
    }

    private void ShowEnemyCanvas()
    {
        // The boss uses the screen boss bar, so only other types reveal their world-space canvas
        // on the first hit.
        if(_Type != 3)
        {
            if (_EnemyCanvas.GetComponent<CanvasGroup>().alpha < 1)
            {
                _EnemyCanvas.GetComponent<CanvasGroup>().alpha = 1;
            }
        }
    }

    private void GenerateDamageText(float damage)
    {
        //Create damage text gameobject
        GameObject _DamageTextClone = Instantiate(_DamageText);

        // Rounded up, so 12.1 damage shows as "13" and fractional hits never show "0".
        _DamageTextClone.GetComponent<Text>().text = Mathf.CeilToInt(damage).ToString();

        _DamageTextClone.transform.SetParent(_EnemyCanvas.transform);
        // Placed 4 units above the canvas origin with world rotation reset and unit scale, so each
        // number appears the same way whatever the ship's heading.
        _DamageTextClone.transform.localPosition = new Vector3(0, 4, 0);
        _DamageTextClone.transform.rotation = Quaternion.identity;
        _DamageTextClone.transform.localScale = new Vector3(1, 1, 1);
    }

    private void UpdateHealthPointText()
    {
        // Only written when a text widget is assigned; the boss always gets one in
        // LoadStatusFromShipManager.
        if (_HealthPointText != null)
        {
            // Both values are floored, so 37.8 of 100 displays as "37/100".
            _HealthPointText.text = Mathf.FloorToInt(_HealthPoint) + "/" + Mathf.FloorToInt(_MaxHealthPoint);
            
        }
    }

    private void UpdateHealthPointBar()
    {
        _HealthPointBar.fillAmount = _HealthPoint / _MaxHealthPoint;

    }

    private void CheckIsDie()
    {
        // Runs only through DecreaseHealthPoint, whose _EnemyDie guard keeps Dead from starting
        // twice.
        if (_HealthPoint <= 0)
        {
            _HealthPoint = 0;
            _EnemyDie = true;

            DropGold(10);
            StartCoroutine(Dead());
        }
    }

    //Cannon Collider
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "PlayerCannonball")
        {
            // Damage falls off with horizontal distance between ball and ship: over 25 gives half,
            // over 15 up to 25 gives three quarters, 15 or less gives full. A 20-damage ball
            // landing 30 away deals 10.
            float _Distance = FindDistance(collision.transform.position, transform.position);
            // Captured before the damage so a ball that hits an already sunk wreck does not count
            // as a kill.
            bool _WasAlive = !_EnemyDie;

            if(_Distance > 25)
            {
                DecreaseHealthPoint(collision.gameObject.GetComponent<PlayerCannonball>()._Damage / 2f);
            } else if (_Distance > 15)
            {
                DecreaseHealthPoint(collision.gameObject.GetComponent<PlayerCannonball>()._Damage * 0.75f);

            } else
            {
                 DecreaseHealthPoint(collision.gameObject.GetComponent<PlayerCannonball>()._Damage);
            }

            if (_WasAlive && _EnemyDie)
            {
                // Only a ship that this ball sinks counts toward quest type 6.
                GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(6, 1); //Daily Quest Type 6 : Kill xxx by cannon ball
            }

            // In wanted mode every player cannonball collision drops 10 extra gold, whether or not
            // it sank the ship.
            if (GameController._WantedMode)
            {
                DropGold(10);
            }
        }
        else if (collision.gameObject.name == "Player")
        {
            //กันบั๊คบอสดันกัน
            if (_Type != 3)
            {
                // Ramming damage is divided by _Type. A pirate (1) loses 20% of max HP and a
                // mutineer (2) loses 10%; a civilian (0) takes a pirate's share.
                DecreaseHealthPoint((_MaxHealthPoint * 0.20f) / Mathf.Max(_Type, 1));
            }
        }
        else if (collision.gameObject.tag == "MainEnvironment")
        {
            // Only environment objects whose names contain "Dock" or "Boat" are destroyed with an
            // explosion; other scenery is left alone.
            if (collision.gameObject.name.Contains("Dock") || collision.gameObject.name.Contains("Boat"))
            {
                Instantiate(_ExplosionFX, collision.transform.position, Quaternion.identity);
                Destroy(collision.gameObject);
            }
        }
        else if (collision.gameObject.tag == "EnemyChest")
        {
            Destroy(collision.gameObject);
        }
        else if (collision.gameObject.name.Contains("Bomb Crate"))
        {
            Destroy(collision.gameObject);
            Instantiate(_ExplosionFX, collision.transform.position, Quaternion.identity);
            // Divided by _Type like ramming: 30% for a pirate or a civilian, 15% for a mutineer.
            DecreaseHealthPoint((_MaxHealthPoint * 0.30f) / Mathf.Max(_Type, 1));
        }

        // Runs after every collision type, so impacts never leave the ship drifting with physics
        // velocity; the NavMeshAgent stays in charge of movement.
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("Radial Bomb"))
        {
            // Radial bombs deal half their listed damage to enemies.
            DecreaseHealthPoint((other.gameObject.GetComponent<RadialBomb>()._Damage / 2f));
        }

        if (other.gameObject.name.Contains("FX_Fire Aura"))
        {
            // An entry starts the burn coroutine unless one still runs; a ship that re-enters before
            // the old one sees the flag turn false keeps that one ticking.
            OnBurning();
        }

        if (other.gameObject.name.Contains("FX_Mega Bomb"))
        {
            // Mega bombs remove a fixed 10% of max health, e.g. 60 from a 600-health pirate,
            // regardless of distance.
            DecreaseHealthPoint(_MaxHealthPoint * 0.10f);
            Instantiate(_ExplosionFX, transform.position, Quaternion.identity);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Contains("FX_Fire Aura"))
        {
            // Only clears the flag; the running coroutine notices on its next tick and ends.
            StopBurning();
        }
    }

    IEnumerator Dead()
    {
        // The boss bar is faded out here only in survival mode.
        if(_Type == 3 && GameController._SurvivalMode)
        {
            GameObject.Find("Boss HealthPoint Bar").GetComponent<Fade>().FadeMeDown();
        }

        _EnemyDie = true;
        // Rewards are granted before the boss end-of-game handling, so sailors, quests and the
        // defeat count are updated even when the game ends on this kill.
        _PlayerScript.IncreaseSailor(30);
        UpdateQuestEvent();
        Destroy(getChildGameObject(gameObject, "Minimap Sign Canvas"));

        GameObject.Find("Enemy Manager").GetComponent<EnemyManager>().IncreaseEnemyDefeatedAmount();

        if (_Type == 3) // is Boss
        {
            if (Application.loadedLevelName != "MapTutorial") // ด่าน Tutorial ไม่มีช่วงดวล
            {
                // Outside the tutorial, the game only ends here when WinBossDialogue returns
                // false. When it returns true, ending the game is left to the story flow.
                if (!GameObject.Find("Story Panel").GetComponent<StoryController>().WinBossDialogue())
                {
                    GameObject.Find("UI").GetComponent<GameController>().GameEnd(true);
                }
            }
            else
            {
                GameObject.Find("UI").GetComponent<GameController>().GameEnd(true);
            }

            //Change camera focus
            GameObject.Find("Main Camera Parent").GetComponent<CameraPositionControl>().ChangeTargetToBoss(transform);
        }

        //Activate capture system
        if (_Type == 0)
        {
            // A civilian wreck stays in place and becomes capturable; FixedUpdate then drives
            // OnCapture each physics step.
            ActivateCapture();
        }

        Instantiate(_ExplosionFX, transform.position, Quaternion.identity);

        // The wreck animation is started only once, while "Ship Wreck" is still 0, and never for
        // civilians.
        if (_Animator != null && _Animator.GetInteger("Ship Wreck") == 0 && _Type != 0) // No civillians
        {
            _Animator.SetInteger("Ship Wreck", 1);
        }

        IncreaseScore();

        DropItem();

        // After five seconds, non-civilian wrecks turn their collider into a trigger so they stop
        // blocking ships. Civilians keep a solid collider.
        yield return new WaitForSeconds(5);

        

        if (_Type != 0)
        {
            GetComponent<Collider>().isTrigger = true;
        }
    }

    private void IncreaseScore()
    {
        int _AmountScore;

        //set score
        if (_Type == 3) // Boss
        {
            _AmountScore = 3000;
        }
        else if (_Type == 2) // Mutinear
        {
            _AmountScore = 1000;
        }
        else if (_Type == 1) // Pirate
        {
            _AmountScore = 500;
        }
        else // Civilian
        {
            // Civilian score scales with tier: a tier 3 ship gives 300.
            _AmountScore = _Shiptier * 100;
        }

        // No score is added once the player has died or the game has ended, even though the other
        // death rewards still run.
        if (!GameObject.Find("Player").GetComponent<Player>()._PlayerDie && !GameController._GameEnd)
        {
            //Increase score when enemy die
            GameObject.Find("UI").GetComponent<GameController>()._Score += _AmountScore;
        }
    }

    private void DropItem()
    {
        GameObject _ItemClone = Instantiate(_Item, transform.position, Quaternion.identity);
        // The dropped item's contents are rolled from the ship tier.
        _ItemClone.GetComponent<Item>().RandomItem(_Shiptier);

    }

    private void DropGold(int amount)
    {
        GameObject _Gold; ;

        // Spawns amount pieces, scattered within ±10 on X and Z at a fixed height of 1.
        for (int i = 0; i < amount; i++)
        {
            float randX, randZ;

            randX = Random.Range(-10.0f, 10.0f);
            randZ = Random.Range(-10.0f, 10.0f);

            _Gold = Instantiate(_GoldDrop);
            _Gold.transform.position = new Vector3(transform.position.x + randX, 1, transform.position.z + randZ);
        }

    }

    public void DestroyMe()
    {
        Destroy(gameObject);
    }

    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // The true argument includes inactive children, and the root object itself is also
        // checked. The first match in hierarchy order is returned, and null if the name is absent.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }

    private void BoxColliderSizeControl()
    {
        // Tiers 1–3 get growing colliders; any other tier falls back to the tier 3 box.
        if (_Shiptier == 1)
        {
            GetComponent<BoxCollider>().center = new Vector3(0, 12, 0);
            GetComponent<BoxCollider>().size = new Vector3(15, 25, 35);
        }
        else if (_Shiptier == 2)
        {
            GetComponent<BoxCollider>().center = new Vector3(0, 15, 2);
            GetComponent<BoxCollider>().size = new Vector3(18, 30, 60);
        }
        else if (_Shiptier == 3)
        {
            GetComponent<BoxCollider>().center = new Vector3(0, 20, 0);
            GetComponent<BoxCollider>().size = new Vector3(20, 40, 85);
        }
        else
        {
            GetComponent<BoxCollider>().center = new Vector3(0, 20, 0);
            GetComponent<BoxCollider>().size = new Vector3(20, 40, 85);
        }

    }

    private void UpdateQuestEvent()
    {
        //Check if enemy die
        if (_Type == 1)
        {
            GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(1, 1); //Daily Quest Type 1 : Kill xxx enemy
            GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(2, 1); //Daily Quest Type 2 : Kill xxx pirate enemy
        }
        else if (_Type == 2)
        {
            GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(1, 1); //Daily Quest Type 1 : Kill xxx enemy
            GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(3, 1); //Daily Quest Type 3 : Kill xxx mutinear enemy
        }
        else if (_Type == 3)
        {
            GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(1, 1); //Daily Quest Type 1 : Kill xxx enemy
            GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(4, 1); //Daily Quest Type 4 : Kill xxx boss enemy
        }
    }

    private void OnBurning()
    {
        _StayBurnArea = true;
        // Only one burn coroutine runs at a time; a new entry while it runs just keeps the stay
        // flag set.
        if (!_Burning)
        {
            _Burning = true;
            StartCoroutine(OnFireBurn());
        }
    }

    private void StopBurning()
    {
        _StayBurnArea = false;
    }

    private IEnumerator OnFireBurn()
    {
        // The counter is reset to 0 each pass, so the loop only ends through the break when the
        // ship has left the aura. The first 50 damage lands on entry, then another 50 every 0.5
        // seconds, each passing the DecreaseHealthPoint gate.
        for (int infinityLoop = 0; infinityLoop < 1; infinityLoop = 0)
        {
            if (_StayBurnArea)
            {
                DecreaseHealthPoint(50);
            }
            else
            {
                _Burning = false;
                break;
            }

            yield return _BurnDelay;
        }
    }

    private void GetCaptureCooldown()
    {
        if(_Type == 0)
        {
            // Capture time is three seconds per tier, e.g. 6 seconds for tier 2, and the countdown
            // starts full.
            _CaptureCooldown = _Shiptier * 3;
            _TimerCooldown = _CaptureCooldown;
            Debug.Log("Capture CD = " + _CaptureCooldown);
        }
    }

    private void ActivateCapture()
    {
        _CaptureActivated = true;
        // The health panel is hidden while the capture panel is shown, and FixedUpdate stops
        // moving the follow bar during capture.
        _HealthPointPanel.GetComponent<CanvasGroup>().alpha = 0;
        _CapturePanel.GetComponent<CanvasGroup>().alpha = 1;
        _CaptureRadius.SetActive(true);
    }

    private void OnCapture()
    {
        //Detect distance between player and target to capture status
        if ((FindDistance(transform.position, _Player.transform.position)) <= 120)
        {
            _TimerCooldown -= Time.deltaTime;

            // UI, animation and looping sound are switched only on the change into capturing, not
            // every step.
            if (!_Capturing)
            {
                _Capturing = true;
                _CaptureStatusText.text = "CAPTURING";
                _CapturePanel.GetComponent<Animator>().SetInteger("CaptureProgress", 1);

                if (!_CapturePanel.GetComponent<AudioSource>().isPlaying)
                {
                    _CapturePanel.GetComponent<AudioSource>().Play();
                }
            }

            // Wait trigger
            if (_TimerCooldown <= 0)
            {
                OnCaptureSuccess();
            }
        }
        else
        {
            //Cancle capturing process
            if (_Capturing)
            {
                _Capturing = false;
                _CaptureStatusText.text = "CAPTURE";
                _CapturePanel.GetComponent<Animator>().SetInteger("CaptureProgress", 0);

                if (_CapturePanel.GetComponent<AudioSource>().isPlaying)
                {
                    _CapturePanel.GetComponent<AudioSource>().Stop();
                }
            }
        }
    }

    private void OnCaptureSuccess()
    {
        // Clearing _CaptureActivated and setting _CaptureSuccess stops FixedUpdate from calling
        // OnCapture or easing the capture bar again, so the reward is granted once.
        _CaptureSuccess = true;
        _CaptureActivated = false;
        _CaptureStatusText.text = "SUCCESS";
        _CaptureBar.fillAmount = 1.0f;
        _CapturePanel.GetComponent<Animator>().SetInteger("CaptureProgress", 2);
        GameObject.Find("Ship Name Text").GetComponent<Text>().text = _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipDataScript._ShipName;
        GameObject.Find("Ship Description Text").GetComponent<Text>().text = "Receive " + _EnemyShipParent.GetComponent<EnemyShipManager>()._ShipDataScript._ShipName;
        GameObject.Find("Ship Receive Panel").GetComponent<Fade>().FadeMeUptoDown(3);

        //Save Data
        string _SaveName = "ShipLevel" + _EnemyShipParent.GetComponent<EnemyShipManager>()._EnemyShip.GetComponent<ShipData>()._ShipNumber;
        PlayerData.Instance.SaveInt(_SaveName, PlayerPrefs.GetInt(_SaveName) + 1);

        _CaptureRadius.SetActive(false);
        _CaptureStatusText.text = "SUCCESS";
        _CapturePanel.GetComponent<AudioSource>().Stop();
        _CapturePanel.GetComponent<AudioSource>().PlayOneShot(_CaptureSuccessSFX);
    }

    private float FindDistance(Vector3 Position1, Vector3 Position2)
    {
        // Height is ignored, so distance is measured on the XZ plane: offsets of 3 and 4 give 5.
        float _SquaredDistanceX = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float _SquaredDistanceZ = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        float _Distance = Mathf.Sqrt(_SquaredDistanceX + _SquaredDistanceZ);

        return _Distance;
    }

    private void SetPlayerCompass()
    {
        GameObject.Find("Player Compass").GetComponent<Compass>().SetTarget(transform);
    }
}
