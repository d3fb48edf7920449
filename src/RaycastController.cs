/*
 * While the left button is held after a press that did not land on UI, a ray from the main camera
 * is cast each frame at the "Plane" layer, and the player's target is moved to the hit point. The
 * press also plays the target's activation animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RaycastController : MonoBehaviour
{
    Camera cam;
    public GameObject target;
    PlayerMoving _PlayerMovingScript;
    private bool _MouseIsDown = false;
    private int _ControlsType = 1;
    [SerializeField] Animator _PlayerTargetAnimator;

    private void Awake()
    {
        _PlayerMovingScript = GameObject.Find("Player").GetComponent<PlayerMoving>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The press counts only if both UI checks find nothing under the pointer: the
            // EventSystem's own test and a full raycast.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                if (!IsPointerOverUIObject())
                {
                    _PlayerTargetAnimator.Play("PlayerTarget-Active");
                    _MouseIsDown = true;
                }
            }
        }

        if(Input.GetMouseButtonUp(0))
        {
            // Releasing the button stops the following, even when the pointer is over UI.
            _MouseIsDown = false;

        }

        if (_MouseIsDown)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Casts up to 1000 units, and the mask holds only the "Plane" layer bit, so other
            // colliders are ignored.
            if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Plane")))
            {
                if (hit.collider.tag == "Plane" && hit.collider != null)
                {                
                    _PlayerMovingScript._PlayerTarget.transform.position = hit.point;
                }
            }
        }
    }

    bool IsPointerOverUIObject()
    {
        // Builds a pointer event at the mouse position and raycasts it through every UI raycaster.
        // Any hit counts as being over UI.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
