/*
 * Chooses, spawns and attaches the ship model for an enemy, then passes its stats to the Enemy and
 * cannon components on the parent object. StartEnemyShipSystem either destroys idle enemies in
 * playing mode 2 or derives a difficulty from saved PlayerPrefs. It maps that difficulty to a ship
 * level from 1 to 5 and calls StartLoadShip, which runs at most once per instance. LoadShipModel
 * instantiates a prefab from Resources chosen by ship type, level, scene and stage, and
 * LoadShipStatus copies that model's ShipData stats. Auto-fire starts only if the Enemy accepts
 * the stats.
 */
using UnityEngine;

public class EnemyShipManager : MonoBehaviour
{
    /// <summary>
    /// The enemy object this manager serves. It is checked for idle type and destroyed in mode 2.
    /// </summary>
    [SerializeField]
    private GameObject _Enemy;

    /// <summary>
    /// The difficulty: the stage in mode 1, or waves cleared plus one in mode 2. Any other mode
    /// leaves the previous value, 0 at first.
    /// </summary>
    private int _HardLevel;

    [SerializeField]
    public int _ShipType;   //ส่งให้ enemy ไปทดสอบว่า range ของระยะคำนวนมันแตกต่างกันตาม size ของ ship ประเภท
    /// <summary>
    /// Set by StartLoadShip; it is 1 to 5 when it comes from ShiptierCalculate.
    /// </summary>
    public int _ShipLevel;
    /// <summary>
    /// This field and the stat fields below it are filled by LoadShipStatus from the spawned
    /// model's ShipData.
    /// </summary>
    public float _ShipAttack;
    public float _ShipHealthPoint;
    public float _ShipSpeed;
    public int _ShipCannonLeft;
    public int _ShipCannonRight;
    public ShipData _ShipDataScript;
    /// <summary>
    /// The spawned model, null until LoadShipModel runs.
    /// </summary>
    public GameObject _EnemyShip;

    private EnemyCannonController _EnemyCannonControllerScript;
    private Enemy _EnemyScript;
    [SerializeField]
    private bool _TurretType;

    /// <summary>
    /// Guards StartLoadShip so the model is spawned and the stats are loaded once per instance.
    /// </summary>
    private bool _ShipDataLoaded;
    /// <summary>
    /// Replaced only by ScaleControl.
    /// </summary>
    Vector3 _ShipScale = new Vector3(2f, 2f, 2f);

    /// <summary>
    /// Read once in Awake. For type 3 in survival mode, LoadShipModel replaces it with waves
    /// cleared plus one.
    /// </summary>
    private int _PlayingStage;

    void Awake() {
        // PlayerPrefs.GetInt returns 0 when the key has never been saved.
        _PlayingStage = PlayerPrefs.GetInt("PlayingStage");
    }

    public void StartEnemyShipSystem() {
        // Idle enemies are removed entirely in mode 2, and no ship is loaded for them.
        if (PlayerPrefs.GetInt("PlayingMode") == 2 && _Enemy.GetComponent<EnemyMoving>()._IdleType) {
            Destroy(_Enemy.gameObject);
        }
        else {
            ShiptierCalculate();
        }
    }

    private void ShiptierCalculate() {
        //กำหนด ship level ของ enemy โดยเทียบกับ Wave ที่ player เล่น


        if (PlayerPrefs.GetInt("PlayingMode") == 1) {
            // Campaign difficulty follows the stage number.
            _HardLevel = PlayerPrefs.GetInt("PlayingStage");
        }
        else if (PlayerPrefs.GetInt("PlayingMode") == 2) {
            // Survival difficulty is one above the saved count, so a first wave with nothing
            // cleared gives 1.
            _HardLevel = PlayerPrefs.GetInt("SurvivalWaveCleared") + 1;
        }

        Debug.Log("Calculate enemy ship status");


        // Up to 3 gives level 1, 4 to 6 level 2, 7 to 12 level 3, 13 to 18 level 4, and anything
        // above 18 level 5. Zero or negative values fall into level 1. Example: 8 waves cleared
        // gives 9, which is level 3.
        if (!_ShipDataLoaded) {
            if (_HardLevel <= 3)
            {
                StartLoadShip(1);
            }
            else if (_HardLevel > 3 && _HardLevel <= 6)
            {
                StartLoadShip(2);
            }
            else if (_HardLevel > 6 && _HardLevel <= 12)
            {
                StartLoadShip(3);
            }
            else if (_HardLevel > 12 && _HardLevel <= 18)
            {
                StartLoadShip(4);
            }
            else if (_HardLevel > 18 && _HardLevel <= 30)
            {
                StartLoadShip(5);
            }
            else
            {
                StartLoadShip(5);
            }
        }
    }

    /// <summary>
    /// Public, so a caller can force a level directly, and the flag still limits it to one run. The
    /// parent object must carry Enemy and EnemyCannonController, since both are read from it.
    /// </summary>
    public void StartLoadShip (int shipLevel) {
        if (!_ShipDataLoaded) {
            _ShipDataLoaded = true;
            _EnemyScript = transform.parent.gameObject.GetComponent<Enemy>();
            _EnemyCannonControllerScript = transform.parent.gameObject.GetComponent<EnemyCannonController>();

            _ShipLevel = shipLevel;
            // The model must exist before LoadShipStatus, which reads ShipData from it.
            LoadShipModel();
            LoadShipStatus();

            // Auto-fire starts only when the Enemy reports that it took the loaded stats.
            if (_EnemyScript.LoadStatusFromShipManager()) {
                _EnemyCannonControllerScript.StartCannonAutoFire();
            }
        }
    }

    /// <summary>
    /// The int form of Random.Range excludes its upper bound throughout, so Range(1, 4) gives 1 to
    /// 3. Each prefab path is a prefix plus that digit; for example, the Ships/Ship10 prefix with 3
    /// gives Ships/Ship103. _ShipType values 0 to 3 each have a branch, and the steps at the end
    /// use _EnemyShip, so one of those branches must have set it.
    /// </summary>
    public void LoadShipModel() {
        if (_ShipType == 1) {
            // The tutorial scene is checked before the ship level.
            if (Application.loadedLevelName == "MapTutorial")
            {
                // Gives 1 to 8, and the model is loaded from the Ship20 set.
                int i = Random.Range(1, 9);
                string path1 = "Ships/Ship21" + i;
                Debug.Log("Path ship: " + path1);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 1)
            {
                // Type 1 pools by level: 1 to 2, 1 to 3 and 1 to 4, then 2 to 4 at level 4 and 3
                // to 4 above it, so higher levels drop the lowest models.
                int i = Random.Range(1, 3);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 2)
            {
                int i = Random.Range(1, 4);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 3)
            {
                int i = Random.Range(1, 5);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 4)
            {
                int i = Random.Range(2, 5);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else
            {
                int i = Random.Range(3, 5);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
        }
        else if (_ShipType == 2) {
            // The tutorial draws type 2 from the Ship30 set, 1 or 2.
            if (Application.loadedLevelName == "MapTutorial")
            {
                int i = Random.Range(1, 3);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship30" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 1)
            {
                // Range(1, 2) can only return 1, so this always loads Ships/Ship201.
                int i = Random.Range(1, 2);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 2)
            {
                // Type 2 pools widen with level: 1 to 4, then 1 to 7, then 1 to 8 from level 4 up.
                int i = Random.Range(1, 5);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 3)
            {
                int i = Random.Range(1, 8);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel <= 4)
            {
                int i = Random.Range(1, 9);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else
            {
                int i = Random.Range(1, 9);
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
        }
        else if (_ShipType == 3)
        {
            // The tutorial uses one fixed special model for type 3.
            if (Application.loadedLevelName == "MapTutorial")
            {
                _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1303") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else
            {
                // In survival mode the stage comes from the saved wave count instead of the value
                // read in Awake.
                if (GameController._SurvivalMode)
                {
                    _PlayingStage = PlayerPrefs.GetInt("SurvivalWaveCleared") + 1;
                }

                // Stages 1 to 16 each map to one fixed prefab, and some prefabs repeat across
                // stages. Any other stage, including 0, uses Ship1101.
                if (_PlayingStage == 1)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Ship201") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 2)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Ship202") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 3)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Ship203") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 4)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Ship204") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 5)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Ship205") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 6)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1101") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 7)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Ship301") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 8)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Ship302") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 9)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1102") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 10)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1103") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 11)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1104") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 12)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1303") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 13)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1301") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 14)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1302") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 15)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1301") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else if (_PlayingStage == 16)
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1303") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
                else
                {
                    _EnemyShip = Instantiate(Resources.Load("Ships/Special/Ship1101") as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                }
            }
        }
        else if (_ShipType == 0)
        {
            // One roll of 1 to 5 is shared by all type-0 branches, and only the prefix changes.
            // Ship10 serves the tutorial and levels 1 and 2, Ship20 levels 3 and 4, and Ship30
            // every other level.
            int i = Random.Range(1, 6);
            if (Application.loadedLevelName == "MapTutorial")
            {
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel == 1)
            {
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel == 2)
            {
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship10" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel == 3)
            {
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (_ShipLevel == 4)
            {
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship20" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else
            {
                _EnemyShip = Instantiate(Resources.Load("Ships/Ship30" + i) as GameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            }
        }

        // Passing false for worldPositionStays means the position given to Instantiate is not
        // kept. localPosition below sets the final offset.
        _EnemyShip.transform.SetParent(transform,false);
        // The world rotation is reset after parenting.
        _EnemyShip.transform.rotation = Quaternion.identity;
        // The tag, name and layer are set on the root of the spawned model only, not on its
        // children.
        _EnemyShip.tag = "Enemy";
        _EnemyShip.name = "Enemy Ship";
        _EnemyShip.layer = 12;
        // ShipData loads its data here, before LoadShipStatus copies its fields.
        _EnemyShip.GetComponent<ShipData>().StartLoadData();
        // Places the model one unit below this object.
        _EnemyShip.transform.localPosition = new Vector3(0, -1, 0);
    } //เลือกโมเดลเรือ ตาม level แล้วก็เพิ่ม clone เพื่อทำให้ sceneview ใน game ดูดี e.g. เสาธงของ enemy parent เราจะ clone เป็น ship ของ enemy แล้วก็ ทำการเปลี่ยน Tag เป็น enemy เพื่อให้ ระบบ canon คำนวณเข้าใจถูก

    /// <summary>
    /// Scale grows by 0.2 per ship type. Type 2 gives 1 + 2 × 0.2 = 1.4 on every axis.
    /// </summary>
    private void ScaleControl()
    {
        float multiply = 1 + _ShipType * 0.2f;
        _ShipScale = new Vector3 (multiply, multiply, multiply);
        _EnemyShip.transform.localScale = _ShipScale;
    }

    private void LoadShipStatus()
    {
        // Reads the ShipData of the spawned model, so LoadShipModel must have run first. The
        // numbers are copied once and do not follow later changes to ShipData.
        _ShipDataScript = _EnemyShip.GetComponent<ShipData>();
        _ShipAttack = _ShipDataScript._ShipAttack;
        _ShipHealthPoint = _ShipDataScript._ShipHealthPoint;
        _ShipSpeed = _ShipDataScript._ShipSpeed;
        _ShipCannonLeft = _ShipDataScript._CannonLeft;
        _ShipCannonRight = _ShipDataScript._CannonRight;
    }

    /// <summary>
    /// Returns null before StartLoadShip has run.
    /// </summary>
    public GameObject GetEnemyShip() //คืนค่าโมเดลที่ replace เรือดั้งเดิม
    {
        return _EnemyShip;
    }

    /// <summary>
    /// Horizontal distance on the XZ plane with y ignored, computed as in EnemyMoving.
    /// </summary>
    float FindDistance(Vector3 Position1, Vector3 Position2)
    {
        float x = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float z = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        float d = Mathf.Sqrt(x + z);
        return d;
    }
}
