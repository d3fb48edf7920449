/*
 * Moves the menu camera between fixed poses, one per menu panel. ChangeView picks the target pose,
 * and turns blur and mouse orbit on or off for that panel. Awake places the camera on the main
 * menu pose, then each physics step eases it toward the current target. In Shipyard the easing
 * stops and DragMouseOrbit moves the camera instead.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class MainmenuCamera : MonoBehaviour
{
    public Transform _MainmenuTransform, _CampaignTransform, _ShipyardTransform, _TreasureTransform, _BlackmarketTransform, _SurvivalTransform, _QuestTransform;
    private Transform _Target;
    private Vector3 _MoveSpeed, _RotationSpeed;
    public float _Speed = 10f;
    private float _SmoothTime = 10f;
    private bool _OnOrbit;
    #region Monobehaviours
    void Awake()
    {
        // Snaps straight to the main menu pose, so the first frames don't ease in from where the
        // camera was placed in the scene.
        transform.position = _MainmenuTransform.position;
        transform.rotation = _MainmenuTransform.rotation;
        ChangeView("Mainmenu Panel");
    }
    void FixedUpdate()
    {
        // While orbiting, DragMouseOrbit owns the transform. When orbit ends, the camera eases
        // back from wherever the orbit left it.
        if (!_OnOrbit)
        { 
            MoveToTarget();
        }
    }
    #endregion

    #region Methods 
    private void MoveToTarget()
    {
        // Unity's == on Vector3 and Quaternion allows a tiny tolerance, so the easing stops once
        // the pose is close enough.
        if (transform.position != _Target.position || transform.rotation != _Target.rotation)
        {
            // In FixedUpdate, Time.deltaTime is the fixed step (0.02 s by default). Each step
            // therefore closes about 2% of the remaining gap, so the camera eases in rather than
            // arriving at a set time.
            transform.position = Vector3.Lerp(transform.position, _Target.position, Time.deltaTime * 1f);
            transform.rotation = Quaternion.Slerp(transform.rotation, _Target.rotation, Time.deltaTime * 1f);
        }
    }

    /// <summary>
    /// Names not listed here leave the target, blur and orbit as they were. Only Shipyard enables
    /// orbit; Campaign, Store, Survival and Quest turn blur on. Blur and DragMouseOrbit must both
    /// be on this object.
    /// </summary>
    public void ChangeView(string CurrentPanelName)
    {
        if (CurrentPanelName == "Mainmenu Panel")
        {
            GetComponent<Blur>().enabled = false;
            CameraOrbit(false);
            _Target = _MainmenuTransform;
        }
        else if (CurrentPanelName == "Campaign Panel")
        {
            GetComponent<Blur>().enabled = true;
            CameraOrbit(false);
            _Target = _CampaignTransform;
        }
        else if (CurrentPanelName == "Shipyard Panel")
        {
            GetComponent<Blur>().enabled = false;
            CameraOrbit(true);
            _Target = _ShipyardTransform;
        }
        else if (CurrentPanelName == "Treasure Panel")
        {
            GetComponent<Blur>().enabled = false;
            CameraOrbit(false);
            _Target = _TreasureTransform;

        }
        else if (CurrentPanelName == "Store Panel")
        {
            GetComponent<Blur>().enabled = true;
            CameraOrbit(false);
            _Target = _BlackmarketTransform;
        }
        else if (CurrentPanelName == "Survival Panel")
        {
            GetComponent<Blur>().enabled = true;
            CameraOrbit(false);
            _Target = _SurvivalTransform;
        }
        else if (CurrentPanelName == "Quest Panel")
        {
            GetComponent<Blur>().enabled = true;
            CameraOrbit(false);
            _Target = _QuestTransform;
        }
    }

    /// <summary>
    /// Distance in the XZ plane, ignoring height: (0,5,0) to (3,0,4) gives 5.
    /// </summary>
    private float FindDistance(Vector3 Position1, Vector3 Position2)
    {
        float distanceX = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float distanceZ = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        float distance = Mathf.Sqrt(distanceX + distanceZ);

        return distance;
    }

    private void CameraOrbit(bool orbit)
    {
        GetComponent<DragMouseOrbit>().enabled = orbit;
        _OnOrbit = orbit;
    }
    #endregion
}
