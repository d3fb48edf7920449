/*
 * Drives an enemy's NavMeshAgent toward free attack slots around the player, which it finds by
 * name in the scene, and manages its speed, respawn and exit. Each FixedUpdate first checks how
 * far ahead of the player the enemy is along z. That check ends the initial wait and may start a
 * 15-second countdown, after which the enemy stops chasing and heads away. Idle-type enemies then
 * chase only inside sight range, while moving ones always chase and are warped to a free generate
 * point when too far off. Trigger callbacks keep _StayInTarget and the freeze slowdown in step
 * with the colliders the enemy is inside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyMoving : MonoBehaviour
{
    private Enemy _EnemyScript;

    private Transform _Player;
    private NavMeshAgent _NavMeshAgent;
    private GameObject _CurrentTarget;

    /// <summary>
    /// AssignEnemyTarget fills the slot arrays only at indices 1 to 3, so index 0 stays null and
    /// every loop here starts at 1. _GeneratePoint likewise uses indices 1 to 9.
    /// </summary>
    private GameObject[] _EnemyTargetPointLeft = new GameObject[4];
    private GameObject[] _EnemyTargetPointRight = new GameObject[4];
    private GameObject[] _EnemyTargetPointFront = new GameObject[4];
    private GameObject[] _EnemyTargetPointBack = new GameObject[4];
    private GameObject[] _GeneratePoint = new GameObject[10];

    private float _SightDistance = 300f;                //ระยะมองเห็น player ของ enemy
    private float _ResetDistance = 500;                 //ระยะที่ enemy จะวาปกลับไปปรากฎกายใหม่ ต้อง * 2 ทุกครั้งถ้าเพิ่มขนาดแมพ 1 เท่า เช่น แมพ 5x5 คือ 500 แมพ 10x10 คือ 1000,900 ... 
    private float _FollowSpeed = 60f;                   //ความเร็วในการไล่ตาม player ที่อาจแตกต่างจากความเร็วในการเคลื่อนที่ของ enemy ระหว่างยืนนิ่งๆ เช่น idle เฉยๆ
    private float _RealSpeed;                           //ความเร็วปกติของ enemy

    private bool _TargetFounded;
    /// <summary>
    /// True while the enemy is inside the trigger of the slot it last chose from a Find method.
    /// BeatPlayer picks no new slot during that time.
    /// </summary>
    private bool _StayInTarget;
    /// <summary>
    /// Starts true and is cleared the first time the enemy comes within 50 units of the player on
    /// z. Idle-type enemies do nothing until then.
    /// </summary>
    private bool _Waiting = true;
    /// <summary>
    /// Set when the WaitForStop countdown is started. It is never reset, so the non-dead-player
    /// case starts the countdown once.
    /// </summary>
    private bool _WaitingForStop;
    /// <summary>
    /// While true, the speed set by OnFreeze is kept, because FixedUpdate skips its follow/real
    /// speed switch.
    /// </summary>
    private bool _Freezing;
    /// <summary>
    /// Once set, the chase logic never runs again for this enemy; it keeps its speed and heads for
    /// the exit destination set by StopBeatPlayer.
    /// </summary>
    private bool _StopBeat;
    /// <summary>
    /// Makes the type-3 BossBeatPlayer coroutine start on the first moving step only.
    /// </summary>
    private bool _BossBeatStarted;


    /// <summary>
    /// Set per enemy. EnemyShipManager also reads it to remove idle enemies in playing mode 2.
    /// </summary>
    public bool _IdleType;

    void Awake()
    {
        _EnemyScript = GetComponent<Enemy>();
        // Requires an object named exactly "Player". GameObject.Find returns null otherwise, and
        // reading .transform then throws.
        _Player = GameObject.Find("Player").transform;
        _NavMeshAgent = GetComponent<NavMeshAgent>();
        AssignEnemyTarget();
        AssignGeneratePoint();
        // Cached once the agent is fetched, so that StopFreeze and the speed switch can return to
        // the agent's configured speed.
        _RealSpeed = _NavMeshAgent.speed;
    }

    private void AssignEnemyTarget() //เก็บข้อมูล Target point ของศัตรูแต่ละบริเวณ เพื่อเลือกใช้จุดตอนคำนวนหาระยะ
    {
        for (int i = 1; i <= 3; i++)
        {
            _EnemyTargetPointLeft[i] = GameObject.Find("Enemy Target Position Left " + i);
            _EnemyTargetPointRight[i] = GameObject.Find("Enemy Target Position Right " + i);
            _EnemyTargetPointFront[i] = GameObject.Find("Enemy Target Position Front " + i);
            _EnemyTargetPointBack[i] = GameObject.Find("Enemy Target Position Back " + i);
        }
    }

    private void AssignGeneratePoint()
    {
        for (int i = 1; i <= 9; i++)
        {
            _GeneratePoint[i] = GameObject.Find("Generate Point " + i);
        }
    }

    void FixedUpdate()
    {
        // A dead enemy is held still by setting its speed to 0; one whose chase has ended sails on.
        if (!_EnemyScript._EnemyDie && !_StopBeat)
        {
            // The difference is signed, so an enemy behind the player (negative value) also
            // passes. Example: enemy z 120 and player z 100 give 20 < 50.
            if (transform.position.z - _Player.position.z < 50)
            {
                _Waiting = false;
                // && binds tighter than ||, so a dead player starts the countdown whatever the
                // type, mode or _WaitingForStop. Otherwise only non-type-3 enemies in campaign
                // mode start it.
                if (_EnemyScript._Type != 3 && GameController._CampaignMode && !_WaitingForStop || _Player.GetComponent<Player>()._PlayerDie)
                {
                    _WaitingForStop = true;
                    StartCoroutine(WaitForStop());
                }
            }

            if (_IdleType)                                                          //ระบบการติดตามของ enemy ที่ idle อยู่บริเวณ entrance
            {
                if (!_Waiting)
                {
                    // The range check ignores height; see FindDistance.
                    if (FindDistance(transform.position, _Player.position) < _SightDistance)
                    {
                        // Example: enemy z 150 and player z 40 give 110, so the enemy does not
                        // chase even inside sight range.
                        if (transform.position.z - _Player.position.z <= 100)      //ถ้า player อยู่หลัง enemy จะลดความเร็วลง
                        {
                            BeatPlayer();

                            if (!_Freezing)
                            {
                                if (transform.position.z < _Player.position.z)      //ถ้า player อยู่หน้า enemy จะเพิ่มความเร็ว
                                {
                                    // The inequality checks avoid rewriting the agent speed on
                                    // every physics step.
                                    if (_NavMeshAgent.speed != _FollowSpeed)
                                    {
                                        _NavMeshAgent.speed = _FollowSpeed;
                                    }
                                }
                                else if (_NavMeshAgent.speed != _RealSpeed)
                                {
                                    _NavMeshAgent.speed = _RealSpeed;
                                }
                            }
                        }
                    }
                }
            }
            else                                                                    //enemy ที่ moving ติดตาม player 
            {
                // Type 3 first heads for slot 1 of its side through the coroutine, taken or not; on
                // later steps it chases through BeatPlayer like the others.
                if (_EnemyScript._Type == 3 && !_BossBeatStarted) {
                    _BossBeatStarted = true;
                    StartCoroutine(BossBeatPlayer());
                }
                    else {
                    BeatPlayer();
                }
                

                // The distance is measured on the XZ plane. Past 500 the enemy tries to warp, and
                // it retries on later steps if every draw hits an occupied point.
                if (FindDistance(transform.position, _Player.position) > _ResetDistance)
                {
                    SetPosition(gameObject);
                }

                if (!_Freezing)
                {
                    if (transform.position.z < _Player.position.z)      //ถ้า player อยู่หน้า enemy จะเพิ่มความเร็ว
                    {
                        if (_NavMeshAgent.speed != _FollowSpeed)
                        {
                            _NavMeshAgent.speed = _FollowSpeed;
                        }
                    }
                    else if (_NavMeshAgent.speed != _RealSpeed)
                    {
                        _NavMeshAgent.speed = _RealSpeed;
                    }
                }
            }
        }
        else if (_EnemyScript._EnemyDie)
        {
            _NavMeshAgent.speed = 0;
        }
    }

    /// <summary>
    /// Does nothing while _StayInTarget holds, so an enemy parked in its slot keeps that slot.
    /// Otherwise the side slots are tried first, then the back slots if the enemy has the lower z,
    /// else the front slots. Example: enemy at x 10, z 50 and player at x 20, z 80 with all left
    /// slots occupied means the back slots are searched.
    /// </summary>
    void BeatPlayer()                                           // function ระบบการเลือก play kill player
    {
        if (!_StayInTarget)
        {
            if (transform.position.x < _Player.position.x) // ถ้าศัตรูมีพิกัด x น้อยกว่า player ศัตรูจะโจมตี player ฝั่งซ้าย
            {
                _TargetFounded = FindTargetOnLeftSide();
                if (!_TargetFounded)
                {
                    if (transform.position.z < _Player.position.z)
                    {
                        _TargetFounded = FindTargetOnBackSide();
                    }
                    else
                    {
                        _TargetFounded = FindTargetOnFrontSide();
                    }
                }
            }
            else                                    // ถ้าศัตรูมีพิกัด x เท่ากับ หรือ มากกว่า player ศัตรูจะโจมตี player ฝั่งขวา
            {
                _TargetFounded = FindTargetOnRightSide();
                if (!_TargetFounded)
                {
                    if (transform.position.z < _Player.position.z)
                    {
                        _TargetFounded = FindTargetOnBackSide();
                    }
                    else
                    {
                        _TargetFounded = FindTargetOnFrontSide();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the agent to slot 1 on the player's left or right without checking _OnOverlap and
    /// without setting _CurrentTarget, so reaching it does not set _StayInTarget. It yields once
    /// and ends, and the destination holds until BeatPlayer sets another.
    /// </summary>
    IEnumerator BossBeatPlayer() {
        _TargetFounded = true;
        if (transform.position.x < _Player.position.x)
        {
            _NavMeshAgent.SetDestination(_EnemyTargetPointLeft[1].transform.position);
        }
        else
        {
            _NavMeshAgent.SetDestination(_EnemyTargetPointRight[1].transform.position);
        }
        yield return null;
    }

    /// <summary>
    /// Scans slots 1 to 3 in order and takes the first one whose EnemyTargetPoint reports no
    /// collider inside. On success it records the slot for the trigger callbacks and sets the agent
    /// destination. If all three are occupied it returns false and changes neither. The right, back
    /// and front searches work the same way.
    /// </summary>
    bool FindTargetOnLeftSide()                             //function การค้นหาจุดโจมตีของศัตรูด้านซ้าย
    {
        for (int i = 1; i <= 3; i++)
        {
            if (!_EnemyTargetPointLeft[i].GetComponent<EnemyTargetPoint>()._OnOverlap)
            {
                _CurrentTarget = _EnemyTargetPointLeft[i];
                _NavMeshAgent.SetDestination(_EnemyTargetPointLeft[i].transform.position);
                return true;
            }
        }
        return false;
    }

    bool FindTargetOnRightSide()                            //function การค้นหาจุดโจมตีของศัตรูด้านขวา
    {
        for (int i = 1; i <= 3; i++)
        {
            if (!_EnemyTargetPointRight[i].GetComponent<EnemyTargetPoint>()._OnOverlap)
            {
                _CurrentTarget = _EnemyTargetPointRight[i];
                _NavMeshAgent.SetDestination(_EnemyTargetPointRight[i].transform.position);
                return true;
            }
        }
        return false;
    }

    bool FindTargetOnBackSide()                             //function การค้นหาจุดโจมตีของศัตรูด้านหลัง
    {
        for (int i = 1; i <= 3; i++)
        {
            if (!_EnemyTargetPointBack[i].GetComponent<EnemyTargetPoint>()._OnOverlap)
            {
                _CurrentTarget = _EnemyTargetPointBack[i];
                _NavMeshAgent.SetDestination(_EnemyTargetPointBack[i].transform.position);
                return true;
            }
        }
        return false;
    }

    bool FindTargetOnFrontSide()                            //function การค้นหาจุดโจมตีของศัตรูด้านหน้า
    {
        for (int i = 1; i <= 3; i++)
        {
            if (!_EnemyTargetPointFront[i].GetComponent<EnemyTargetPoint>()._OnOverlap)
            {
                _CurrentTarget = _EnemyTargetPointFront[i];
                _NavMeshAgent.SetDestination(_EnemyTargetPointFront[i].transform.position);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Horizontal distance with y ignored. Example: (0, 5, 0) and (3, 0, 4) give sqrt(9 + 16) = 5.
    /// </summary>
    float FindDistance(Vector3 Position1, Vector3 Position2)
    {
        float x = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float z = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        float d = Mathf.Sqrt(x + z);
        return d;
    }

    /// <summary>
    /// Tries up to 19 random generate points. The first free one gets the "OnComing" animation and
    /// a Warp, which places the agent without pathing, and setting i to 21 ends the loop. If every
    /// try hits an occupied point, the enemy stays where it is.
    /// </summary>
    void SetPosition (GameObject _Enemy)
    {
        for (int i = 1; i < 20; i++) {
            // The int form of Random.Range excludes its upper bound, so this gives 1 to 9.
            int _Random = Random.Range(1, 10);
            if (!CheckGenPointOverlap (_Random)) {
                GetComponentInChildren<Animator>().Play("OnComing");
                _NavMeshAgent.Warp(_GeneratePoint[_Random].transform.position);
                i = 21;
            }
        }
    }

    /// <summary>
    /// Returns the GeneratePoint component's overlap flag for the given index, which must be
    /// between 1 and 9.
    /// </summary>
    bool CheckGenPointOverlap(int genPointNum) {
        if (_GeneratePoint[genPointNum].GetComponent<GeneratePoint>()._OnOverlap) {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Runs on each physics step for every overlapping collider, so the freeze speed is reapplied
    /// for as long as the enemy stays inside a freeze aura.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (_CurrentTarget == other.gameObject)
        {
            _StayInTarget = true;
        }

        // Matches on a name substring, so objects whose names extend this text also count.
        if (other.gameObject.name.Contains("FX_Freeze Aura"))
        {
            OnFreeze();
        }
    }

    /// <summary>
    /// Leaving the chosen slot lets BeatPlayer search again on the next step.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (_CurrentTarget == other.gameObject)
        {
            _StayInTarget = false;
        }

        if (other.gameObject.name.Contains("FX_Freeze Aura"))
        {
            StopFreeze();
        }
    }

    private void OnFreeze()
    {
        _Freezing = true;
        // A fixed 20, independent of _RealSpeed.
        _NavMeshAgent.speed = 20; 
    }

    private void StopFreeze()
    {
        _Freezing = false;
        // Restores the cached speed directly. On the next step FixedUpdate may switch it back to
        // _FollowSpeed.
        _NavMeshAgent.speed = _RealSpeed;
    }

    /// <summary>
    /// After 15 seconds the enemy leaves the chase for good: once _StopBeat is set, FixedUpdate
    /// skips the chase logic.
    /// </summary>
    private IEnumerator WaitForStop() {
        yield return new WaitForSeconds(15);
        _StopBeat = true;
        StopBeatPlayer();
    }

    private void StopBeatPlayer() {
        // A fixed world point. Nothing in this class changes the destination afterwards while the
        // enemy lives.
        _NavMeshAgent.SetDestination(new Vector3(0, 0, -100));
    }
}
