/*
 * Builds the player's ship at startup: it instantiates a ship prefab from Resources, scales and
 * places it under this object, and copies its ShipData stats into public fields. Awake runs the
 * steps in a fixed order. The model is created first, its stats are read and its height adjusted.
 * Only then are PlayerCannonController and Player told to read the loaded data, and the shadow is
 * sized last.
 */
using UnityEngine;

public class PlayerShipManager : MonoBehaviour {
    private ShipData _ShipDataScript;
    private PlayerCannonController _PlayerCannonControllerScript;
    private GameObject _PlayerShipModel;

    public int _ShipLevel;
    public float _ShipAttack;
    public float _ShipSpeed;
    public float _ShipHealthPoint;
    public int _Shiptier;

    public int _ShipCannonLeft;
    public int _ShipCannonRight;
    public float _CannonCooldown;

    [SerializeField] private GameObject _ShipShadow;
    private BoxCollider _ShipBoxCollider;
    private Vector3 _BoxCollidertier1 = new Vector3(5, 50, 14);
    private Vector3 _BoxCollidertier2 = new Vector3(5, 50, 20);
    private Vector3 _BoxCollidertier4 = new Vector3(5, 50, 30);

    private Vector3 _ShipScale;

    private Player _PlayerScript;

    private void Awake() {

        _PlayerScript = GameObject.Find("Player").GetComponent<Player>();

        // Get parent script;
        _PlayerCannonControllerScript = transform.parent.gameObject.GetComponent<PlayerCannonController>();

        // These three must run before the two notifications below, which read the model and the
        // fields they set.
        LoadShipModel();
        LoadShipStatus();
        ChangeShipPosition();

        _PlayerCannonControllerScript.GetPlayerShipData();
        _PlayerScript.LoadStatusFromShipManager(_PlayerShipModel);

        UpdateShipShadowSize();
    }

    private void LoadShipModel() {
        
        int _ShipID;

        // The tutorial scene always uses ship 304; elsewhere the saved ship ID is used, with 101
        // when none is saved.
        if (Application.loadedLevelName == "MapTutorial")
        {
            _ShipID = 304;
        }
        else if (PlayerPrefs.HasKey("ShipInUse"))
        {
            _ShipID = PlayerPrefs.GetInt("ShipInUse");
        }
        else
        {
            _ShipID = 101;
        }

        // Loads the prefab at the Resources path "Ships/Ship" followed by the ID, e.g.
        // "Ships/Ship101".
        _PlayerShipModel = Instantiate(Resources.Load("Ships/Ship" + _ShipID) as GameObject);

        _PlayerShipModel.transform.parent = transform;
        // Runs before LoadShipStatus, so the tier is read from this model's ShipData.
        ScaleControl();
        
        _PlayerShipModel.transform.localPosition = new Vector3(0, 0, 0);
        _PlayerShipModel.transform.rotation = Quaternion.identity;

        _PlayerShipModel.tag = "Player";
        _PlayerShipModel.layer = 11;
        // PlayerMoving finds the model by this exact name when it collects masts and sails.
        _PlayerShipModel.name = "Player Ship Model";

        _PlayerShipModel.GetComponent<ShipData>().StartLoadData(); // instantiat from resources, so must call this function
    }

    private void ScaleControl() {
        // Scale grows by 0.2 per tier: tier 1 gives 1.2, tier 2 gives 1.4 and tier 4 gives 1.8.
        float m_ScaleModel = 1 + (_PlayerShipModel.GetComponent<ShipData>()._ShipTier * 0.2f);

        _ShipScale = new Vector3(m_ScaleModel, m_ScaleModel, m_ScaleModel);

        _PlayerShipModel.transform.localScale = _ShipScale;          // setting scale here only works for Instantiate
    }

    private void LoadShipStatus() {

        _ShipDataScript = _PlayerShipModel.GetComponent<ShipData>();

        _ShipLevel = _ShipDataScript._ShipLevel;
        _Shiptier = _ShipDataScript._ShipTier;
        _ShipAttack = _ShipDataScript._ShipAttack;
        // The stored speed is the data value plus 20; PlayerMoving then multiplies it by the tier.
        _ShipSpeed = _ShipDataScript._ShipSpeed + 20;
        _ShipHealthPoint = _ShipDataScript._ShipHealthPoint;
        _ShipCannonLeft = _ShipDataScript._CannonLeft;
        _ShipCannonRight = _ShipDataScript._CannonRight;
    }

    private void ChangeShipPosition() {
        // Only tier 4 is lowered by one unit; other tiers stay at the origin set in LoadShipModel.
        if (_Shiptier == 1) {

            _PlayerShipModel.transform.localPosition = new Vector3(0, 0, 0);

        }
        else if (_Shiptier == 2) {

            _PlayerShipModel.transform.localPosition = new Vector3(0, 0, 0);
        }

        else if (_Shiptier == 4) {

            _PlayerShipModel.transform.localPosition = new Vector3(0, -1, 0);
        }
    }

    private void ShowStatusOnDebugLog() {
        Debug.Log("LV   = " + _ShipLevel);
        Debug.Log("ATK  = " + _ShipAttack);
        Debug.Log("DEF  = " + _ShipSpeed);
        Debug.Log("HP   = " + _ShipHealthPoint);
    }

    public GameObject GetPlayerShipModel() {
        return _PlayerShipModel;
    }


    private void UpdateShipShadowSize() {
        // Tiers 1 and 2 get their own shadow sizes; every other tier gets the largest.
        if (_Shiptier == 1) {
            _ShipShadow.transform.localScale = new Vector3(0.9f, 1, 1.4f);
        }
        else if (_Shiptier == 2) {
            _ShipShadow.transform.localScale = new Vector3(1.5f, 1, 2.5f);
        }
        else {
            _ShipShadow.transform.localScale = new Vector3(2, 1, 3.3f);
        }
    }
}
