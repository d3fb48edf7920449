/*
 * Eases the camera toward one of several marker transforms, chosen by a view code. In dynamic mode
 * it follows the player's side of x = 0 (left, right or middle) until the game ends. After that it
 * aims at a scene object named Boss Camera Position. In static mode the camera button toggles
 * between the near and far views. ChangeTargetToBoss briefly slows time and speeds up the camera,
 * then restores both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraPositionControl : MonoBehaviour {

    [SerializeField]
    Transform _MiddlePosition;

    [SerializeField]
    Transform _LeftPosition;

    [SerializeField]
    Transform _RightPosition;

    [SerializeField]
    Transform _NearViewPosition;

    [SerializeField]
    Transform _FarViewPosition;

    [SerializeField]
    Transform _VictoryPosition;

    Transform _BossPosition;

    [SerializeField]
    bool _DynamicPosition;

    Transform _Target;

    GameObject _Player;
    public float _Speed = 1f;

    /// <summary>
    /// View codes are 0 middle, 1 left, 2 right, 3 near and 4 far; 5 matches none, so the next
    /// change call always applies.
    /// </summary>
    int _CurrentView = 5;

    private void Awake()
    {
        _Player = GameObject.Find("Player");

        // Moves the camera 100 units down and 500 along z, so play opens with a glide toward the
        // first target.
        SetStartPosition();

        if (_DynamicPosition)
        {
            _Target = _LeftPosition;
        }
        else
        {
            ChangeToNearView();
        }
    }

    private void FixedUpdate()
    {
        MoveToTarget();

        if (_DynamicPosition)
        {
            if (!GameController._GameEnd)
            {
                CheckPlayerPosition();
            }
            else
            {
               ChangeToBossView();
            }
        }
    }

    void SetStartPosition()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 100, this.transform.position.z + 500);
    }

    void CheckPlayerPosition()
    {
        if (_Player.transform.position.x > 0)
        {
            ChangeToRightView();
        }
        else if (_Player.transform.position.x < 0)
        {
            ChangeToLeftView();
        }
        else
        {
            ChangeToRMiddleView();
        }
    }

    void MoveToTarget()
    {
        // Here t = deltaTime * _Speed, e.g. 0.02 at speed 1 for a 0.02 s step, so each step covers
        // only a small part of the remaining move and turn.
        if (this.transform.position != _Target.position || this.transform.rotation != _Target.rotation)
        {
            this.transform.position = Vector3.Slerp(this.transform.position, _Target.transform.position, Time.deltaTime * _Speed);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, _Target.transform.rotation, Time.deltaTime * _Speed);
        }
    }

    public void ChangeToLeftView()
    {
        if (_CurrentView != 1)
        {
            _CurrentView = 1;
            _Target = _LeftPosition;
        }
    }

    public void ChangeToRightView()
    {
        if (_CurrentView != 2)
        {
            _CurrentView = 2;
            _Target = _RightPosition;
        }
    }

    public void ChangeToRMiddleView()
    {
        if(_CurrentView != 0)
        {
            _CurrentView = 0;
            _Target = _MiddlePosition;
        }
    }

    public void OnCameraButtonClick()
    {
        if (_CurrentView == 3)
        {
            ChangeToFarView();
        }
        else if (_CurrentView == 4)
        {
            ChangeToNearView();
        }
    }

    /// <summary>
    /// Ignored in dynamic mode, where only the side and boss views apply.
    /// </summary>
    private void ChangeToNearView()
    {
        if (!_DynamicPosition)
        {
            _CurrentView = 3;
            _Target = _NearViewPosition;
        }
    }

    private void ChangeToFarView()
    {
        if (!_DynamicPosition)
        {
            _CurrentView = 4;
            _Target = _FarViewPosition;
        }
    }

    public void ChangeToBossView()
    {
        // If no object has that name, the target stays as it was.
        if(GameObject.Find("Boss Camera Position") != null)
        {
            _Target = GameObject.Find("Boss Camera Position").transform;
        }
    }

    public void ChangeTargetToBoss(Transform boss)
    {
        ChangeToBossView();
        StartCoroutine(WaitForChangeBack());
    }

    IEnumerator WaitForChangeBack()
    {
        // A timeScale of 0.3 gives slow motion, and WaitForSeconds counts scaled time, so this
        // pause lasts about 3.3 real seconds.
        _Speed = 3.0f;
        Time.timeScale = 0.3f;
        yield return new WaitForSeconds(1.0f);
        Time.timeScale = 1f;
        _Speed = 1.0f;
        // Clears the view code so dynamic mode retargets its side view at the next step.
        _CurrentView = 5;
        ChangeToNearView();
    }
}
