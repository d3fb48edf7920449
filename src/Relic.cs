/*
 * A one-time relic in the level. It starts flying toward the player when clicked or when the
 * player's target comes within 30 units. It is collected when it gets near a point 10 units above
 * the player, or when it touches the player. Collecting it opens the found-relic panel, spawns an
 * effect, saves a flag under its RelicNo, raises the relic count and removes the relic.
 */
using UnityEngine;

public class Relic : MonoBehaviour
{
    [SerializeField] private int RelicNo;
    [Header("Effect")]
    [SerializeField] private GameObject _CollectEffect;

    private Transform _PlayerTarget;
    private bool _MoveToPlayer;
    private GameObject _Player;
    private Vector3 _Target;
    /// <summary>
    /// Stops MoveToPlayer from collecting again during the steps before the deferred Destroy takes
    /// effect.
    /// </summary>
    private bool _Collected;

    /// <summary>
    /// The relic is destroyed outside campaign and wanted mode. A relic that has already been
    /// collected is removed too.
    /// </summary>
    void Awake()
    {
        if(!GameController._CampaignMode && !GameController._WantedMode)
        {
            Destroy(gameObject);
        }       

        CheckCollected();
        _Player = GameObject.Find("Player");
        _Target = _Player.transform.position;
        _PlayerTarget = GameObject.Find("Player Target").transform;
    }

    void FixedUpdate()
    {
        if(_MoveToPlayer)
        {
           MoveToPlayer();
           ScaleConstroller();
        }

        // Runs on every step, so the relic starts moving as soon as the target comes within range.
        CheckPlayerTargetNearby();
    }

    void OnMouseUp()
    {
        Debug.Log("Found relic");
        _MoveToPlayer = true;
        GetComponent<Collider>().enabled = false;
    }

    void OnCollectRelic()
    {
        SaveData();
    }

    void SaveData()
    {
        // The per-relic flag is what CheckCollected reads, so the relic does not appear again on
        // later loads.
        PlayerData.Instance.SaveInt("Relic" + RelicNo, 1);
        if(PlayerPrefs.HasKey("RelicCollected"))
        {
            PlayerData.Instance.SaveInt("RelicCollected", PlayerPrefs.GetInt("RelicCollected") + 1);
        }
        else
        {
            PlayerData.Instance.SaveInt("RelicCollected", 1);
        }       
    }

    void CheckCollected()
    {
        // Only a flag of exactly 1 removes the relic.
        if(PlayerPrefs.GetInt("Relic" + RelicNo) == 1)
        {
            Destroy(gameObject);
        }
    }

    void CheckPlayerTargetNearby()
    {
        if(FindDistance(_PlayerTarget.position, transform.position) <= 30f)
        {
            Debug.Log("Found relic");
            _MoveToPlayer = true;
            GetComponent<Collider>().enabled = false;
        }
    }

    void MoveToPlayer()
    {
        // The goal is 10 units above the player and is updated each step, so the relic follows a
        // moving player.
        _Target = new Vector3(_Player.transform.position.x, _Player.transform.position.y+10, _Player.transform.position.z);
        // Moves at most 3 units per physics step.
        transform.position = Vector3.MoveTowards(transform.position, _Target, 3f);

        // FindDistance ignores height, so the 10-unit lift does not count. The relic is collected
        // once it is within 5 units horizontally.
        if (FindDistance(transform.position, _Target) < 5f && !_Collected)
        {
            RelicOnCollect();
        }
    }

    void RelicOnCollect()
    {
        _Collected = true;
        GetComponent<Collider>().isTrigger = true;
        // Needs a scene object named "UI" with a GameController.
        GameObject.Find("UI").GetComponent<GameController>().FoundRelicPanelOn();
        // The effect is spawned before Destroy, at the relic's position, and is then attached to
        // the player so it moves with them.
        GenerateEffect();
        OnCollectRelic();
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Player" )
        {
            RelicOnCollect();
        }
    }

    void ScaleConstroller()
    {
        // Shrinks toward 0.3 within 20 units of the player, otherwise grows toward 2. Each step
        // covers 20% of the remaining gap.
        if(FindDistance(transform.position, _Player.transform.position) < 20f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.3f,0.3f,0.3f), 0.2f);
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(2f, 2f, 2f), 0.2f);
        }
    }

    void GenerateEffect()
    {
        GameObject _Effect = Instantiate(_CollectEffect, transform.position, Quaternion.identity);
        _Effect.transform.SetParent(GameObject.Find("Player").transform);
    }

    /// <summary>
    /// Distance on the ground plane only, using x and z. For example, (0,0,0) and (3,50,4) are 5
    /// apart.
    /// </summary>
    float FindDistance(Vector3 Position1, Vector3 Position2)
    {
        float _X = Mathf.Pow(Mathf.Abs((Position1.x - Position2.x)), 2);
        float _Z = Mathf.Pow(Mathf.Abs((Position1.z - Position2.z)), 2);
        float _Distance = Mathf.Sqrt(_X + _Z);

        return _Distance;
    }
}
