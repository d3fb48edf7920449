/*
 * Keeps the camera at its starting offset from a player object, either snapping there on each
 * physics step or easing there by Lerp.
 */
using UnityEngine;

public class CameraTracking : MonoBehaviour {

    public GameObject player;
    Vector3 offset;
    public bool _Smooth = true;
    public bool _SpaceLimit = false;
    public float _MaxSpace = 100f;
    float _CameraSpeed = 1f;
    float _PlayerPositionZtemp;

    void Start()
    {
        // Captured once in Start; after that the camera aims for the player position plus this
        // fixed gap.
        offset = transform.position - player.transform.position;
    }

    void FixedUpdate()
    {
        if (_Smooth)
        {
            if (!_SpaceLimit)
            {
                this.transform.position = Vector3.Lerp(transform.position, player.transform.position + offset, _CameraSpeed * Time.deltaTime);
            }
            else
            {
                // Beyond ±_MaxSpace on x the camera keeps its own x and follows only y and z, e.g.
                // with the default of 100, a player at x = 120 stops pulling it sideways.
                if (player.transform.position.x >= _MaxSpace || player.transform.position.x <= -(_MaxSpace))
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, player.transform.position.y + offset.y, player.transform.position.z + offset.z), _CameraSpeed * Time.deltaTime);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, player.transform.position + offset, _CameraSpeed * Time.deltaTime);
                }
            }
        }
        else
        {
            this.transform.position = player.transform.position + offset;
        }
    }
}
