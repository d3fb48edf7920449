/*
 * Spawns and tracks enemies for the current mode, chosen in StartEnemyManagerSystem from static
 * flags on GameController. Survival removes the enemies already tagged "Enemy" and starts two
 * spawn coroutines sized by the wave. Once _EnemyAmountGenerated reaches the wave's threshold a
 * boss is generated, and its death loads a random survival map. Campaign starts the tagged enemies
 * in place and adds spawning only on a danger stage; wanted mode clears them and calls the boss;
 * tutorial only starts them. _BossCalled is shared state: while it is true, the spawn loops keep
 * running and waiting but create nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyManager : MonoBehaviour {

	#region variable

    //script ref.
    [SerializeField]
    private GameController _GameControllerScript;

    [SerializeField]
    private PausePanel _PausePanelScript;

    //prefab
    [Header("Enemy Prefabs")][SerializeField]
	private GameObject _EnemyWaveType;
	[SerializeField]
	private GameObject _EnemyWildType;
	[SerializeField]
	private GameObject _EnemyBossType;
    [SerializeField]
    private GameObject _EnemyOutSource;
	/// <summary>
	/// SetPosition draws indices 1 to 8, so at least nine entries are needed and element 0 is never
	/// used.
	/// </summary>
	[SerializeField]
	private GameObject[] _GeneratePoint;
	private GameObject[] _EnemyIdleType;

    /// <summary>
    /// Indexed directly by stage number in StartGenerateEnemy.
    /// </summary>
    [SerializeField]
    private int[] _EnemyAmountInStage;

	//variable
    [Header("Campaign variable")]
    public int _PlayingStage;
    /// <summary>
    /// Set in StartGenerateEnemy before the campaign spawn coroutines start; their delays divide by
    /// it.
    /// </summary>
    public int _CamapaignEnemyUntilBossAmount;

    [Header("Survival variable")]
    public int _SurvivalCurrentWave;
    public int _SurvivalWaveCleared;
    /// <summary>
    /// Boss threshold for the wave, ten times the wave number.
    /// </summary>
    public float _SurvivalCurrentEnemyAmountUntilBossPerWave;

    [Header("Enemy")]
    public float _EnemyAmountGenerated;
    public float _EnemyDefeatedAmount;
    public bool _BossCalled;
    public GameObject _Boss;
	#endregion

	#region start
	void Awake () {
		StartEnemyManagerSystem();	
	}

    public void StartEnemyManagerSystem()
    {
        // The mode flags are checked in this order, so if more than one is set, the first match
        // wins.
        if (GameController._SurvivalMode)
        {
            // Enemies placed in the scene are removed, so in survival only spawned ones appear.
            DestroyEnemyIdleType();
            _EnemyAmountGenerated = 0;
            _SurvivalWaveCleared = PlayerPrefs.GetInt("SurvivalWaveCleared");
            GenerateWave(_SurvivalWaveCleared);
        }
        else if (GameController._CampaignMode)
        {
            StartEnemySystem();
            _PlayingStage = PlayerPrefs.GetInt("PlayingStage");
            // Reads _PlayingStage, so it must come after the PlayerPrefs read.
            CheckIsDangerStage();
        }
        else if (GameController._WantedMode)
        {
            DestroyEnemyIdleType();
            _EnemyAmountGenerated = 0;
            StartCoroutine(WantedModeOn());
        }
        else if (GameController._TutorialMode)
        {
            StartEnemySystem();
        }
    }

    private void StartEnemySystem()
    {
        _EnemyIdleType = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject x in _EnemyIdleType)
        {
            getChildGameObject(x, "Enemy Ship").GetComponent<EnemyShipManager>().StartEnemyShipSystem();
        }
    }

	#endregion

	#region Auto Generate Enemy

	/// <summary>
	/// Spawns up to enemyAmount enemies after a 5 second lead-in and stops early once
	/// GameController._GameEnd is set. Each pass waits even when the boss flag suppressed the
	/// spawn.
	/// </summary>
	IEnumerator AutoGenerateEnemyWaveType(int enemyAmount)
	{//Start delay 5 s
		yield return new WaitForSeconds(5f);

        //Generate enemy
		for (int enemy = 1; enemy <= enemyAmount; enemy++)
		{
			if(!GameController._GameEnd){
                WaitForSeconds _WaveTypeGenerateDelay;

                if (GameController._CampaignMode)
                {
                    // Spreads spawns over a minute: with 20 enemies until the boss, one every 3
                    // seconds.
                    _WaveTypeGenerateDelay = new WaitForSeconds(60f / _CamapaignEnemyUntilBossAmount);
                }
                else
                {
			        _WaveTypeGenerateDelay = new WaitForSeconds(Random.Range(3f, 10f));
                }

                if (_BossCalled == false)
                {
                    GameObject _NewEnemy = Instantiate(_EnemyWaveType);//create enemy from enemy prefab
                    _NewEnemy.GetComponentInChildren<Animator>().Play("OnComing");
                    SetPosition(_NewEnemy);
                    SetIdleType(_NewEnemy, false);//enemy will start moving to player but not attack

                    _NewEnemy.GetComponent<EnemyMoving>()._IdleType = false;
                    getChildGameObject(_NewEnemy, "Enemy Ship").GetComponent<EnemyShipManager>().StartEnemyShipSystem();

                    // Checked after each spawn so that survival calls the boss as soon as the
                    // count reaches the threshold.
                    CheckEnemyAmountToCallEnemyBossTypeInSurvival();
                }

                //Delay enemy by wave type 1
                yield return _WaveTypeGenerateDelay;
			}
			else {
				break;
			}	
		}
	}

	/// <summary>
	/// Same flow as AutoGenerateEnemyWaveType, using the wild prefab.
	/// </summary>
	IEnumerator AutoGenerateEnemyWildType(int enemyAmount)
    {//Start delay 5 s
		yield return new WaitForSeconds(5f);

        //Generate enemy
		for (int enemy = 1; enemy <= enemyAmount; enemy++)
		{
			if(!GameController._GameEnd){
                WaitForSeconds _WildTypeGenerateDelay;

                if (GameController._CampaignMode)
                {
                    _WildTypeGenerateDelay = new WaitForSeconds(60f / _CamapaignEnemyUntilBossAmount);
                }
                else
                {
			        _WildTypeGenerateDelay = new WaitForSeconds(Random.Range(3f, 10f));
                }
                
				if(_BossCalled == false){
					GameObject _NewEnemy = Instantiate(_EnemyWildType);//create enemy from enemy prefab
					_NewEnemy.GetComponentInChildren<Animator>().Play("OnComing");
					SetPosition(_NewEnemy);
					SetIdleType(_NewEnemy,false);//enemy will start moving to player but not attack

                    _NewEnemy.GetComponent<EnemyMoving>()._IdleType = false;
                    getChildGameObject(_NewEnemy, "Enemy Ship").GetComponent<EnemyShipManager>().StartEnemyShipSystem();

                    CheckEnemyAmountToCallEnemyBossTypeInSurvival();                   
				}	

				//delay enemy another 1 type
				yield return _WildTypeGenerateDelay;

			}
			else {
				break;
			}
		}
	}

    IEnumerator AutoGenerateEnemyOutsourceType(int enemyAmount)
    {//Start delay 5 s
        yield return new WaitForSeconds(5f);

        WaitForSeconds _OutsourceTypeGenerateDelay;

        if (GameController._CampaignMode)
        {
            // The delay is fixed once before the loop: with 20 enemies until the boss, 300 / 20
            // gives 15 seconds per attempt in campaign.
            _OutsourceTypeGenerateDelay = new WaitForSeconds(300f / _CamapaignEnemyUntilBossAmount);
        }
        else
        {
            _OutsourceTypeGenerateDelay = new WaitForSeconds(Random.Range(3f, 10f));
        }

        //Generate enemy
        for (int enemy = 1; enemy <= enemyAmount; enemy++)
        {
            if (!GameController._GameEnd)
            {
                //outsource enemy has a small chance to appear
                if (_BossCalled == false && Random.Range(1, 100) <= 10)
                {
                    GameObject _NewEnemy = Instantiate(_EnemyOutSource);//create enemy from enemy prefab
                    _NewEnemy.GetComponentInChildren<Animator>().Play("OnComing");

                    _NewEnemy.GetComponent<EnemyMoving>()._IdleType = false;
                    getChildGameObject(_NewEnemy, "Enemy Ship").GetComponent<EnemyShipManager>().StartEnemyShipSystem();

                    SetPosition(_NewEnemy);
                    SetIdleType(_NewEnemy, false);//enemy will start moving to player but not attack

                    CheckEnemyAmountToCallEnemyBossTypeInSurvival();
                }

                //Delay enemy by wave type 1
                yield return _OutsourceTypeGenerateDelay;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// The difficulty passed to StartLoadShip is the survival wave in survival and _PlayingStage in
    /// every other mode.
    /// </summary>
    IEnumerator GeneratEnemyBossType()
    {
        int _ShipHardLevel;

        if (GameController._SurvivalMode)
        {
            _ShipHardLevel = _SurvivalCurrentWave;
        }
        else
        {
            _ShipHardLevel = _PlayingStage;
        }

        WaitForSeconds _BossTypeGenerateDelay = new WaitForSeconds(5f);
        yield return _BossTypeGenerateDelay;

        _Boss = Instantiate(_EnemyBossType);//create enemy from enemy prefab

        _Boss.GetComponentInChildren<Animator>().Play("OnComing");

        getChildGameObject(_Boss, "Enemy Ship").GetComponent<EnemyShipManager>().StartLoadShip(_ShipHardLevel);
        SetPosition(_Boss);
        SetIdleType(_Boss, false);// enemy boss type will start moving to you but not attacking

        // Three seconds after the boss spawns, the boss dialogue runs from "Story Panel" in every
        // scene except the one named MapTutorial.
        yield return new WaitForSeconds(3);
        //meet boss
        if (Application.loadedLevelName != "MapTutorial")
        {
            GameObject.Find("Story Panel").GetComponent<StoryController>().MeetBossDialogue();
        }
    }

	#region survival mode

	void GenerateWave(int waveCleared)
	{
		// Clearing wave 2 gives wave 3 and a threshold of 30, so each coroutine gets 30 spawn
		// passes.
		_SurvivalCurrentWave = waveCleared + 1;
        _SurvivalCurrentEnemyAmountUntilBossPerWave = _SurvivalCurrentWave * 10;

		StartCoroutine(AutoGenerateEnemyWaveType(Mathf.CeilToInt(_SurvivalCurrentEnemyAmountUntilBossPerWave)));
		StartCoroutine(AutoGenerateEnemyWildType(Mathf.CeilToInt(_SurvivalCurrentEnemyAmountUntilBossPerWave)));
	}

	IEnumerator WaitForLoadNewScene()//load random scene after defeated boss
	{
		yield return new WaitForSeconds(5);
		// The integer range 1 to 16 picks the next survival map.
		LoadSurvivalScene(Random.Range(1,17));
	}

    public void GenerateBoss()//call boss generate from game controller script when complete enemy kill required
    {
        // Set before the 5 second boss delay so the spawn loops stop creating enemies at once.
        _BossCalled = true;
        GameObject.Find("UI").GetComponent<GameController>().SetDestinationSign(false);
        GameObject.Find("UI").GetComponent<GameController>().BossPanelAutoOnOff("BOSS APPEARED",3f);
        StartCoroutine(GeneratEnemyBossType());
    }

    public void OnSurvivalBossDead()//wait for new scene
    {
        _BossCalled = false;
        // Clears the boss flag and records the wave as cleared in this object before the scene
        // changes five seconds later.
        _SurvivalWaveCleared = _SurvivalCurrentWave;
        GameObject.Find("UI").GetComponent<GameController>().BossPanelAutoOnOff("BOSS DEFEATED", 3f);
        StartCoroutine(WaitForLoadNewScene());
    }

	#endregion

    public void IncreaseEnemyDefeatedAmount()//called from game controller script, when enemy defeated
    {
        // Reset to 0 in StartGenerateEnemy.
        _EnemyDefeatedAmount += 1;
    }

    public void IncreaseEnemyAmountInstage()//count total enemy that have been generated
    {
        Debug.Log("Increase Enemy");
        _EnemyAmountGenerated += 1;
    }

    void CheckIsDangerStage()
    {
        // Checks the keys DangerStage1 to DangerStage5; without a match, the campaign stage has
        // only its placed enemies.
        for (int i = 1; i < 6; i++)
        {
            if (PlayerPrefs.HasKey("DangerStage" + i) && PlayerPrefs.GetInt("DangerStage" + i) == _PlayingStage)//if playing stage equal this value
            {
                StartGenerateEnemy();
                break;
            }
        }
    }

    void StartGenerateEnemy()
    {
        _EnemyDefeatedAmount = 0;
        // Must come before the coroutines start, since their delays divide by this value.
        _CamapaignEnemyUntilBossAmount = _EnemyAmountInStage[_PlayingStage];

        // Stage 4 gives 12 wild, 20 wave and 40 outsource spawn passes.
        StartCoroutine(AutoGenerateEnemyWildType(_PlayingStage*3));
        StartCoroutine(AutoGenerateEnemyWaveType(_PlayingStage*5));
        StartCoroutine(AutoGenerateEnemyOutsourceType(_PlayingStage*10));
    }

    //set things
	private void MoveToGameArea(GameObject GOJ){
		GOJ.transform.parent = GameObject.Find("Game Area").transform;
	}

    //call boss generate for survival if total enemy in wave have been generated
    void CheckEnemyAmountToCallEnemyBossTypeInSurvival()
    {
        if (GameController._SurvivalMode && _EnemyAmountGenerated >= _SurvivalCurrentEnemyAmountUntilBossPerWave && GameObject.Find("Player").GetComponent<Player>()._PlayerDie == false && _BossCalled == false)
        {
            GenerateBoss();
        } 
    }

	#region load scene

	void LoadSurvivalScene(int sceneNumber){
		// Pads to three digits: 7 gives "Map007" and 12 gives "Map012".
		if(sceneNumber < 10){
			_PausePanelScript.ChangeScene("Map00"+sceneNumber);
		}//scene 01 - 09
		else {
			_PausePanelScript.ChangeScene("Map0"+sceneNumber);
		}//scene 10 - 16
	}

	#endregion

    #region position

    void SetPosition(GameObject _Enemy)
    {
        // Up to 999 random tries for a free point; a = 2000 ends the loop after a success. If
        // every try hits an occupied point, the enemy keeps its prefab position.
        for (int a = 1; a < 1000; a++)
        {
            int i = Random.Range(1, 9);

            if (!CheckGenPointOverlap(i))
            {
                _Enemy.transform.position = _GeneratePoint[i].transform.position;
                a = 2000;
            }
        }
		
    }

    void SetIdleType(GameObject _Enemy,bool idleType)
    {
        _Enemy.GetComponent<EnemyMoving>()._IdleType = idleType;
    }

    bool CheckGenPointOverlap(int genPointNum)
    {
        // A point counts as occupied while its GeneratePoint overlap flag is set.
        if (_GeneratePoint[genPointNum].GetComponent<GeneratePoint>()._OnOverlap == true)
        {
            return true;
        }
        return false;
    }

    //return function
    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Includes inactive children and the root itself, and returns the first name match or
        // null.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }
    #endregion

	#endregion

	#region mini menu

	private void ShowEnemyGenerated(){
		GameObject.Find("Enemy Alert Panel").GetComponent<Fade>().FadeMeUptoDown(1f);
		GameObject.Find("Enemy Alert Text").GetComponent<Text>().text = "Enemy Gen " + _EnemyAmountGenerated;
	}

    /// <summary>
    /// Destroy takes effect at the end of the frame, so these objects still exist for the rest of
    /// this one.
    /// </summary>
    void DestroyEnemyIdleType()
    {
        _EnemyIdleType = GameObject.FindGameObjectsWithTag("Enemy");

        foreach(GameObject idleType in _EnemyIdleType)
        {
            Destroy(idleType);
        }
    }

    IEnumerator WantedModeOn()
    {
        // Wanted mode has no regular spawns; only the boss appears, after this wait plus the 5
        // second delay inside GeneratEnemyBossType.
        yield return new WaitForSeconds(5f);
        GenerateBoss();
    }
    
    #endregion
}
