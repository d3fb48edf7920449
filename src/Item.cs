/*
 * A reward dropped by a defeated enemy. RandomItem rolls what the drop contains, spawns that model
 * under the "Item Model" child, and records the PlayerPrefs key and amount to credit. The drop is
 * pushed sideways at spawn, waits one second, then flies to a point above the player and grows as
 * it nears. Touching the object named "Player" credits the reward through the GameController on
 * "UI" and plays a sound; the drop is destroyed half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    [Header("Item drop")]
    [SerializeField] private GameObject _Gold;
    [SerializeField] private GameObject _Diamond;
    [SerializeField] private GameObject _WoodenChest;
    [SerializeField] private GameObject _BronzeChest;
    [SerializeField] private GameObject _SilverChest;
    [SerializeField] private GameObject _GoldenChest;
    [SerializeField] private GameObject _BlackChest;

    [Header("Effect")]
    [SerializeField] private GameObject _CollectEffect;

    [Header("Sound")]
    [SerializeField] private AudioClip _GoldCollectSFX;
    [SerializeField] private AudioClip _DiamondCollectSFX;
    [SerializeField] private AudioClip _ChestDropSFX;
    [SerializeField] private AudioClip _ChestCollectSFX;

    private AudioSource _AudioSource;
    private GameObject _ItemDrop;

    /// <summary>
    /// The key passed to CollectItemData; it stays null until RandomItem runs.
    /// </summary>
    private string _ItemRecievedPlayerPrefName;
    private int _ItemRecievedAmount;
    private GameObject _Player;
    private GameObject _UI;
    private GameController _GameControllerScript;
    public float smoothTime = 1.0F;
    private Vector3 velocity = Vector3.zero;
    private Vector3 _Target;
    private bool _MoveToPlayer;
    /// <summary>
    /// 1 is gold, 2 is diamond, and 3 and 4 are the tier's two chest slots.
    /// </summary>
    private int _ItemType;

    private void Awake() {
        _Player = GameObject.Find("Player");
        _UI = GameObject.Find("UI");
        _AudioSource = GetComponent<AudioSource>();
        _GameControllerScript = _UI.GetComponent<GameController>();
        transform.SetParent(GameObject.Find("Game Area").transform);
        // The push is a random 3 to 10 along both X and Z, so drops always scatter toward positive
        // X and Z.
        GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(3f, 10f), 0, Random.Range(3f, 10f)));
        StartCoroutine(WaitToMoveToPlayer());
    }

    private void FixedUpdate() {
        if (_MoveToPlayer) { 
            MoveToPlayer();
        }
        ScaleConstroller();
    }

    public void RandomItem(int enemytier) {
        // Slots 1 to 4 hold gold, diamond and the tier's two chests; slot 0 stays empty.
        GameObject[] ItemInEnemyTier = new GameObject[5];
        string[] ItemPlayerPrefs = new string[5];
        int[] ItemRewardCount = new int[5];

        ItemPlayerPrefs[1] = "PlayerGold";
        ItemRewardCount[1] = Mathf.CeilToInt(UnityEngine.Random.Range(10, enemytier * 100));
        
        ItemPlayerPrefs[2] = "PlayerDiamond";
        ItemRewardCount[2] = Mathf.CeilToInt(UnityEngine.Random.Range(1, enemytier * 2));

        // Each tier offers a pair of adjacent chests; tier 2, for example, drops Bronze or Silver.
        // Any tier outside 1 to 4 uses the tier 1 pair.
        if (enemytier == 1) {
            ItemInEnemyTier[1] = _Gold;
            ItemInEnemyTier[2] = _Diamond;
            ItemInEnemyTier[3] = _WoodenChest;
                ItemPlayerPrefs[3] = "WoodenChestOwned";
                ItemRewardCount[3] = 1;
            ItemInEnemyTier[4] = _BronzeChest;
                ItemPlayerPrefs[4] = "BronzeChestOwned";
                ItemRewardCount[4] = 1;
        } else if (enemytier == 2) {
            ItemInEnemyTier[1] = _Gold;
            ItemInEnemyTier[2] = _Diamond;
            ItemInEnemyTier[3] = _BronzeChest;
                ItemPlayerPrefs[3] = "BronzeChestOwned";
                ItemRewardCount[3] = 1;
            ItemInEnemyTier[4] = _SilverChest;
                ItemPlayerPrefs[4] = "SilverChestOwned";
                ItemRewardCount[4] = 1;
        } else if (enemytier == 3) {
            ItemInEnemyTier[1] = _Gold;
            ItemInEnemyTier[2] = _Diamond;
            ItemInEnemyTier[3] = _SilverChest;
                ItemPlayerPrefs[3] = "SilverChestOwned";
                ItemRewardCount[3] = 1;
            ItemInEnemyTier[4] = _GoldenChest;
                ItemPlayerPrefs[4] = "GoldenChestOwned";
                ItemRewardCount[4] = 1;
        } else if (enemytier == 4) {
            ItemInEnemyTier[1] = _Gold;
            ItemInEnemyTier[2] = _Diamond;
            ItemInEnemyTier[3] = _GoldenChest;
                ItemPlayerPrefs[3] = "GoldenChestOwned";
                ItemRewardCount[3] = 1;
            ItemInEnemyTier[4] = _BlackChest;
                ItemPlayerPrefs[4] = "BlackChestOwned";
                ItemRewardCount[4] = 1;
        }
        else {
            ItemInEnemyTier[1] = _Gold;
            ItemInEnemyTier[2] = _Diamond;
            ItemInEnemyTier[3] = _WoodenChest;
                ItemPlayerPrefs[3] = "WoodenChestOwned";
                ItemRewardCount[3] = 1;
            ItemInEnemyTier[4] = _BronzeChest;
                ItemPlayerPrefs[4] = "BronzeChestOwned";
                ItemRewardCount[4] = 1;
        }

        int dropChance;

        // Random.Range with int bounds excludes the upper one, so Survival rolls 1 to 99 and other
        // modes roll 1 to 89. Outside Survival the roll never exceeds 90, so no chest drops.
        if (GameController._SurvivalMode) {
            dropChance = Random.Range(1, 100);
        } else  {
            dropChance = Random.Range(1, 90);
        }


        // In Survival, out of 99 possible rolls: 80 give gold, 10 give diamond, 5 give the first
        // chest and 4 give the second.
        if (dropChance <= 80) {
            _ItemType = 1;

            // Gold is added to the session total as soon as it is rolled, before pickup. A tier 3
            // enemy yields 30 gold.
            _ItemRecievedAmount = enemytier * 10;
            _GameControllerScript._GoldCollected += _ItemRecievedAmount;
            _ItemRecievedPlayerPrefName = ItemPlayerPrefs[1];
            _ItemDrop = Instantiate(ItemInEnemyTier[1], transform.position, Quaternion.identity);
            SetPositionItemModel(1);
        } else if (dropChance > 80 && dropChance <= 90) {
            _ItemType = 2;

            // The diamond amount equals the tier, so tier 4 gives 4.
            _ItemRecievedAmount = enemytier;
            _GameControllerScript._DiamondCollected += _ItemRecievedAmount;
            _ItemRecievedPlayerPrefName = ItemPlayerPrefs[2];
            _ItemDrop = Instantiate(ItemInEnemyTier[2], transform.position, Quaternion.identity);
            SetPositionItemModel(1);
        } else if (dropChance > 90 && dropChance <= 95) {
            // A Survival roll of 93 from a tier 2 enemy drops the Bronze chest, keyed
            // "BronzeChestOwned" with amount 1. The chest's Animator is switched off.
            _ItemType = 3;

            _AudioSource.PlayOneShot(_ChestDropSFX);
            _ItemRecievedAmount = 1;
            _ItemRecievedPlayerPrefName = ItemPlayerPrefs[3];
            _ItemDrop = Instantiate(ItemInEnemyTier[3], transform.position, Quaternion.identity);
            _ItemDrop.GetComponent<Animator>().enabled = false;
            SetPositionItemModel(2);
        } else if (dropChance > 95 && dropChance <= 100) {
            _ItemType = 4;

            _AudioSource.PlayOneShot(_ChestDropSFX);
            _ItemRecievedAmount = 1;
            _ItemRecievedPlayerPrefName = ItemPlayerPrefs[4];
            _ItemDrop = Instantiate(ItemInEnemyTier[4], transform.position, Quaternion.identity);
            _ItemDrop.GetComponent<Animator>().enabled = false;
            SetPositionItemModel(2);
        }
    }

    /// <summary>
    /// Needs a descendant named "Item Model". The spawned model is put on layer 18; chests get 0.2
    /// scale and gold or diamond stays at full size.
    /// </summary>
    private void SetPositionItemModel(int itemType) {
        _ItemDrop.transform.parent = getChildGameObject(this.gameObject, "Item Model").transform.transform;
        _ItemDrop.layer = 18;

        if (itemType == 2) {
            _ItemDrop.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
        else {
            _ItemDrop.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    private float FindDistance(Vector3 Position1, Vector3 Position2) {
        float Distance;
        float SquaredDistanceX = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float SquaredDistanceZ = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        Distance = Mathf.Sqrt(SquaredDistanceX + SquaredDistanceZ);
        return Distance;
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name == "Player") {
            Collect();
        }
    }
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.name == "Player") {
            Collect();
        }
    }

    /// <summary>
    /// Gold is doubled when ship ability 9 is on, and diamonds when ability 10 is on; chests are
    /// never doubled. For example, 30 gold with ability 9 credits 60.
    /// </summary>
    private void Collect(){
        PlayCollectSFX();

        GameObject playerShipModel = GameObject.Find("Player Ship Model");
        if (playerShipModel.GetComponent<ShipData>()._AbilityEnabled[9] && _ItemRecievedPlayerPrefName == "PlayerGold") {
            GameObject.Find("UI").GetComponent<GameController>().CollectItemData(_ItemRecievedPlayerPrefName, _ItemRecievedAmount * 2);
        }
        else if (playerShipModel.GetComponent<ShipData>()._AbilityEnabled[10] && _ItemRecievedPlayerPrefName == "PlayerDiamond") {
            GameObject.Find("UI").GetComponent<GameController>().CollectItemData(_ItemRecievedPlayerPrefName, _ItemRecievedAmount * 2);
        }
        else {
            GameObject.Find("UI").GetComponent<GameController>().CollectItemData(_ItemRecievedPlayerPrefName, _ItemRecievedAmount);
        }

        GenerateEffect();
        // WaitToDestroy turns the collider off at once, so a second contact during the next half
        // second cannot credit the item again.
        StartCoroutine(WaitToDestroy());
    }

    private void MoveToPlayer() {
        // The target sits 10 units above the player, and the drop covers up to 2 units of it per
        // physics step.
        _Target = new Vector3 (_Player.transform.position.x, _Player.transform.position.y + 10, _Player.transform.position.z);
        transform.position = Vector3.MoveTowards(transform.position, _Target, 2f);
    }

    private void ScaleConstroller() {
        // Within 20 units on the XZ plane, the scale closes 20% of its gap to 10 each step: from 1
        // to 2.8 to 4.24.
        if (FindDistance(transform.position, _Player.transform.position) < 20f) {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(10f, 10f, 10f), 0.2f);
        }
    }

    private void GenerateEffect() {
        GameObject _collectEffect = Instantiate(_CollectEffect, transform.position, Quaternion.identity);
        // Parenting the effect to the player makes it follow the ship after the drop is gone.
        _collectEffect.transform.SetParent(GameObject.Find("Player").transform);
    }

    private IEnumerator WaitToMoveToPlayer() {
        yield return new WaitForSeconds(1f);
        _MoveToPlayer = true;
    }

    private IEnumerator WaitToDestroy() {
        GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }

    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Passing true includes inactive children. The search also checks fromGameObject itself
        // and returns the first match, or null when nothing has that name.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts)
            if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }

    private void PlayCollectSFX() {
        // Types 3 and 4, and a type of 0 left by a drop that was never rolled, all use the chest
        // sound.
        if (_ItemType == 1) {
            _AudioSource.PlayOneShot(_GoldCollectSFX);
        }
        else if (_ItemType == 2) {
            _AudioSource.PlayOneShot(_DiamondCollectSFX);
        }
        else {
            _AudioSource.PlayOneShot(_ChestCollectSFX);
        }
    }
}
