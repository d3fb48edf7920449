/*
 * Moves and steers the player ship on the XZ plane toward a target object, and switches between
 * two control schemes saved in PlayerPrefs. Unless movement is stopped or the player is dead, each
 * physics tick turns the ship toward _PlayerTarget and eases its X and Z toward it with
 * SmoothDamp. The smoothing time comes from distance, weight and speed. In scheme 1 a raycast
 * controller places the target; in scheme 2 the left and right buttons pick one of four preset
 * points and the target is lerped toward that point. GetShipSpeed reads the tier from a
 * PlayerShipManager under the Player object, and SetMoveSpeedBySailor scales from the baseline it
 * stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMoving : MonoBehaviour {

    // Control UI
    [SerializeField] private RaycastController _RaycastController;
    [SerializeField] private Button _ControlsSelectionOptionButton1;
    [SerializeField] private Button _ControlsSelectionOptionButton2;
    [SerializeField] private Button _ControlsOptionButton1;
    [SerializeField] private Button _ControlsOptionButton2;
    [SerializeField] private GameObject _TargetPositionLeft;
    [SerializeField] private GameObject _TargetPositionRight;
    [SerializeField] private GameObject _TargetPositionForward;
    [SerializeField] private GameObject _TargetPositionBackward;
    [SerializeField] private Button _MovingButtonLeft;
    [SerializeField] private Button _MovingButtonRight;
    /// <summary>
    /// The preset point the player target drifts toward in scheme 2; CheckMovingControlButtonResult
    /// chooses it, and it starts as the forward point when scheme 2 is loaded.
    /// </summary>
    private GameObject _CurrentTarget;

    /// <summary>
    /// Held state of each moving button, written by the button callbacks; the two flags together
    /// select the target point.
    /// </summary>
    public bool _OnClickMovingButtonLeft;
    public bool _OnClickMovingButtonRight;

    private int _ControlsType = 1;         // Type(1) == InGame Point / Type(2) == MovingButton

    private CameraPositionControl _CameraPositionControlScript;
    private GameObject _GameArea;
    public GameObject _PlayerTarget;    // Ship that will follow to this target
    public GameObject _PlayerRotateTarget;  // Ship that will rotate from this target (y-axis)
    /// <summary>
    /// Multiplies the smoothing time, so a heavier ship takes longer to close the same distance.
    /// </summary>
    public float _Weight;

    /// <summary>
    /// Current speed used in the smoothing time; GetShipSpeed replaces it and SetMoveSpeedBySailor
    /// rescales it.
    /// </summary>
    public float _Speed = 10f;

    /// <summary>
    /// SmoothDamp keeps its running velocity in these fields between calls, so they must persist
    /// across ticks for the motion to stay continuous.
    /// </summary>
    private float _VelocityX;           // Ship movement speed in x-axis
    private float _VelocityZ;
    private float _RotateSpeed;

    private float newPositionX;
    private float newPositionZ;

    // Animation
    public Animator _PlayerShipAnimator;

    private GameObject _Player;
    private Rigidbody _Rigidbody;

    /// <summary>
    /// Baseline speed set by GetShipSpeed; the sailor percentage always scales from this, not from
    /// the current _Speed, so repeated calls don't compound.
    /// </summary>
    private float _OriginalSpeed = 10f;

    // Tilt
    private bool OnTiltLeft;
    private Vector3 _TiltLeftAngle;

    private bool OnTiltRight;
    private Vector3 _TiltRightAngle;

    private Vector3 _CurrentVelocity;

    // Smooth moving
    private GameObject _TargetLerp;
    /// <summary>
    /// Once set, this holds the target's Transform reference, so it still follows that object's
    /// live position.
    /// </summary>
    private Transform _PlayerTargetTemp;
    private float _SmoothTime = 1f;
    private float _RotateSmoothTime = 1f;

    // Ship status
    public bool _MovingStop;
    private float _FaceAngle = 45f;     // Accelerate when acute angle

    // Sail rotate (OldVersion)
    public Transform[] _Mast = new Transform[] { };
    public Transform[] _Sail = new Transform[] { };

    ///////////////////

    private void Awake() {
        _MovingStop = false;

        // Found by name, so the scene must contain an object called "Player" carrying the Player
        // component that ShipMove checks.
        _Player = GameObject.Find("Player");
        _GameArea = GameObject.Find("Game Area");

        _Rigidbody = GetComponent<Rigidbody>();

        _CameraPositionControlScript = GameObject.Find("Main Camera Parent").GetComponent<CameraPositionControl>();

        _CurrentVelocity = gameObject.GetComponent<Rigidbody>().velocity;

        _TiltLeftAngle = new Vector3(0, -15, -7);
        _TiltRightAngle = new Vector3(0, 15, 7);

        MovingAnimator();

        // Applies the saved control scheme at startup, which also toggles the raycast controller,
        // the moving buttons and the target marker.
        GetControlstype();
    }

    public void GetShipSpeed() {      // Set by player script
        _Player = GameObject.Find("Player");

        // NewVersion
        _OriginalSpeed = (_Player.GetComponent<Player>()._ShipSpeed) * (_Player.GetComponentInChildren<PlayerShipManager>()._Shiptier);
        _Speed = _OriginalSpeed;
        _Weight = ((_Player.GetComponentInChildren<PlayerShipManager>()._Shiptier) * 2); // ship tier 1 = 2, ship tier 2 = 4, ship tier3 = 6
    }

    ///////////////////

    private void FixedUpdate() {
        if(!_MovingStop){
            ShipMove();
        }

        MovingAnimator();

        // Runs even while _MovingStop is set, so the scheme 2 target keeps following the selected
        // point.
        SetPositionPlayerTarget();
    }

    ///////////////////

    private void ShipMove() {
        if (!_Player.GetComponent<Player>()._PlayerDie) {
            // Exact equality: once the ship sits on the target, it neither moves nor rotates.
            if (transform.position != _PlayerTarget.transform.position) {
                ShipRotate();

                // Angle in degrees between the bow and the direction to the target, including any
                // height difference.
                float _FacingAngle = Vector3.Angle(transform.forward, (_PlayerTarget.transform.position - transform.position));
                float _Distance = FindDistance(transform.position, _PlayerTarget.transform.position);

                // Within 45 degrees the ship closes in at the normal pace; a wider angle uses a
                // 1.5 times longer smoothing time, so the ship closes in more slowly while it is
                // still turning.
                if (_FacingAngle <= _FaceAngle) {
                    if ((_PlayerTargetTemp == null))
                        _PlayerTargetTemp = _PlayerTarget.transform;

                    // Smoothing time grows with distance and weight and shrinks with speed:
                    // distance 20, weight 4 and speed 60 give about 1.33 s, or 2 s in the
                    // wide-angle branch.
                    _SmoothTime = (_Distance * _Weight) / _Speed;

                    float _newX = Mathf.SmoothDamp(transform.position.x, _PlayerTarget.transform.position.x, ref _VelocityX, _SmoothTime);
                    newPositionZ = Mathf.SmoothDamp(transform.position.z, _PlayerTarget.transform.position.z, ref _VelocityZ, _SmoothTime);

                    // Y is kept, so the ship stays at whatever height it already has.
                    transform.position = new Vector3(_newX, transform.position.y, newPositionZ);
                }

                else {
                    if ((_PlayerTargetTemp == null))
                        _PlayerTargetTemp = _PlayerTarget.transform;

                    _SmoothTime = ((_Distance * _Weight) / _Speed) * 1.5f;

                    float _newX = Mathf.SmoothDamp(transform.position.x, _PlayerTargetTemp.position.x, ref _VelocityX, _SmoothTime);
                    newPositionZ = Mathf.SmoothDamp(transform.position.z, _PlayerTargetTemp.position.z, ref _VelocityZ, _SmoothTime);

                    transform.position = new Vector3(_newX, transform.position.y, newPositionZ);
                }
            }
        }
    }

    private void ShipRotate() {
        RotateToTarget();
    }

    private void MovingAnimator() {
        _PlayerShipAnimator.SetBool("Ship Sailing", true);
    }

    ///////////////////     Change controls type

    public void SetControlType(int type) {
        // Time scale is 1 while the scheme is applied and is left at 0 on return, whatever it was
        // before the call.
        Time.timeScale = 1f;

        PlayerPrefs.SetInt("ControlsType", type);

        GetControlstype();

        Time.timeScale = 0f;
    }

    private void GetControlstype() {
        // With no saved choice, the raycast scheme (1) is stored as the default.
        if (!PlayerPrefs.HasKey("ControlsType")) {
            PlayerPrefs.SetInt("ControlsType", 1);
        }

        _ControlsType = PlayerPrefs.GetInt("ControlsType");

        if (_ControlsType == 1) {
            _RaycastController.enabled = true;
        }
        else {
            // Gives SetPositionPlayerTarget a point to lerp toward before any button is pressed.
            if (_CurrentTarget == null) {
                _CurrentTarget = _TargetPositionForward;
            }

            // Any value other than 1 disables the raycast controller, though only 2 also shows the
            // buttons and moves the target.
            _RaycastController.enabled = false;
        }

        UpdateControlUI();
        UpdateControlsOptionButton();

        // Hides the target marker in scheme 2 and shows it otherwise.
        SetPlayerTarget();
    }

    /// <summary>
    /// Disables both buttons for the active scheme and enables the two for the other; values other
    /// than 1 and 2 leave all four unchanged.
    /// </summary>
    private void UpdateControlsOptionButton() {
        if (_ControlsType == 1) {
            _ControlsOptionButton1.interactable = false;
            _ControlsOptionButton2.interactable = true;

            _ControlsSelectionOptionButton1.interactable = false;
            _ControlsSelectionOptionButton2.interactable = true;
        }
        else if (_ControlsType == 2) {
            _ControlsOptionButton1.interactable = true;
            _ControlsOptionButton2.interactable = false;

            _ControlsSelectionOptionButton1.interactable = true;
            _ControlsSelectionOptionButton2.interactable = false;
        }

    }

    ///////////////////

    private void SetPlayerTarget() {
        _PlayerTarget.GetComponent<PlayerTarget>().CheckControlType();
    }

    private void UpdateControlUI() {
        if (_ControlsType == 2) {
            _MovingButtonLeft.gameObject.SetActive(true);
            _MovingButtonRight.gameObject.SetActive(true);
        }
        else {
            _MovingButtonLeft.gameObject.SetActive(false);
            _MovingButtonRight.gameObject.SetActive(false);
        }
    }

    public void OnButtonLeftClick(bool isClick) {
        _OnClickMovingButtonLeft = isClick;

        CheckMovingControlButtonResult();
    }

    public void OnButtonRightClick(bool isClick) {
        _OnClickMovingButtonRight = isClick;

        CheckMovingControlButtonResult();
    }

    private void CheckMovingControlButtonResult() {
        // Left alone picks the left point, right alone the right point, neither picks the forward
        // point, and both together pick the backward point.
        if (_OnClickMovingButtonLeft == true && _OnClickMovingButtonRight == false) {
            _CurrentTarget = _TargetPositionLeft;
        }
        else if (_OnClickMovingButtonLeft == false && _OnClickMovingButtonRight == true) {
            _CurrentTarget = _TargetPositionRight;
        }
        else if (_OnClickMovingButtonLeft == false && _OnClickMovingButtonRight == false) {
            _CurrentTarget = _TargetPositionForward;
        }
        else if (_OnClickMovingButtonLeft == true && _OnClickMovingButtonRight == true) {
            _CurrentTarget = _TargetPositionBackward;
        }
    }

    private void SetPositionPlayerTarget() {
        if (_ControlsType == 2) {
            // Moves 5% of the remaining gap each tick, so the target eases toward the point; after
            // 14 ticks about half the gap is left (0.95^14 ≈ 0.49).
            _PlayerTarget.transform.position = Vector3.Lerp(_PlayerTarget.transform.position, _CurrentTarget.transform.position, 0.05f);
        }
    }
      
    ///////////////////

    private float FindDistance(Vector3 Position1, Vector3 Position2) {
        // Planar distance that ignores Y: from (0, 5, 0) to (3, 0, 4) it gives sqrt(9 + 16) = 5.
        float _x = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float _z = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);

        float _distanceResult = Mathf.Sqrt(_x + _z);

        return _distanceResult;
    }

    ///////////////////         Ship rotation

    private void RotateToTarget() {
        Vector3 _TargetDirection = _PlayerTarget.transform.position - transform.position;
        // Flattening Y keeps the ship level instead of pitching toward a target above or below it.
        _TargetDirection = new Vector3(_TargetDirection.x, 0, _TargetDirection.z);

        // Called from FixedUpdate, where Time.deltaTime is the fixed step; at 0.02 s each tick
        // turns the bow 1.5% of the way toward the target.
        float _Step = Time.deltaTime * 0.75f;
        Vector3 _NewDirection = Vector3.Slerp(transform.forward, _TargetDirection, _Step);

        transform.rotation = Quaternion.LookRotation(_NewDirection);
    }

    ///////////////////

    public void SetMoveSpeedBySailor(float percent) {    // Percentage 0-100

        if (percent <= 100) {
            // 0% gives 70% of the baseline and 100% gives the full baseline: a baseline of 60 at
            // 50% gives 42 + 9 = 51. Negative values are not clamped, so -100 gives 40%.
            _Speed = _OriginalSpeed * 0.7f + (_OriginalSpeed * 0.3f * (percent / 100));          // 30% speed from percentage 100%
        }
        else {
            // Any value above 100 falls back to the 70% floor.
            _Speed = _OriginalSpeed * 0.7f;
            Debug.LogError("Sailor speed percent >= 100");
        }
    }

    ///////////////////         Ship sail rotate

    private void AssignMast() {
        //  Sail[0] = null,

        if (_Mast.Length == 0) {            // Search for new parent
            // Four mast slots and six sail slots with index 0 unused, so at most three masts and
            // five sails fit.
            _Mast = new Transform[4];           // Mast[0] = null,
            _Sail = new Transform[6];           // Sail[0] = null,

            int mastNum = 1;
            int sailNum = 1;

            // Finds the model by the name PlayerShipManager gives it and checks only its direct
            // children and their children.
            foreach (Transform child in GameObject.Find("Player Ship Model").transform) {

                // A mast's own Sails children are collected too, and Sails objects directly under
                // the model are collected as well.
                if (child.name.Contains("Mast") && !child.name.Contains("SailUp")) {
                    _Mast[mastNum] = child;
                    mastNum += 1;

                    foreach (Transform child3 in child.transform) {
                        if (child3.name.Contains("Sails")) {
                            _Sail[sailNum] = child3;
                            sailNum += 1;
                        }
                    }
                }

                if (child.name.Contains("Sails")) {
                    _Sail[sailNum] = child;
                    sailNum += 1;
                }
            }
        }
    }

    private void SailRotate() {
        for (int i = 1; i <= _Sail.Length - 1; i++) {
            if (_Sail[i] != null) {
                // Sails grow to full height while the ship is at or behind the target on Z, and
                // flatten to zero height once it is past.
                if (transform.position.z <= _PlayerTarget.transform.position.z) {
                    _Sail[i].localScale = Vector3.Slerp(_Sail[i].localScale, new Vector3(1, 1, 1), Time.deltaTime * 2);
                }
                else {
                    _Sail[i].localScale = Vector3.Slerp(_Sail[i].localScale, new Vector3(1, 0f, 1), Time.deltaTime * 2);
                }
            }
        }
    }

    private void RotateMast(float angle) {
        for (int i = 1; i <= _Mast.Length - 1; i++) {       // Angle > 0 = backward
            if (_Mast[i] != null) {
                // Positive angles swing the masts one way and all others the opposite way, easing
                // a little on each call.
                if (angle > 0) {
                    _Mast[i].rotation = Quaternion.Slerp(_Mast[i].rotation, new Quaternion(0, -5f, 0, 1f), Time.deltaTime * 0.5f);
                }
                else {
                    _Mast[i].rotation = Quaternion.Slerp(_Mast[i].rotation, new Quaternion(0, 5f, 0, 1f), Time.deltaTime * 0.5f);
                }

            }
        }
    }
}
