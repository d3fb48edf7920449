using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class DragMouseOrbit : MonoBehaviour {

	public Transform target;//use this to set a target for the orbit
	public float distance = 100.0f;
	public float xSpeed = 10.0f;
	public float ySpeed = 20.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 20f;

	public float distanceMin = 30f;
	public float distanceMax = 100f;

	/// <summary>
	/// Higher values make drag momentum die out faster.
	/// </summary>
	public float smoothTime = 2f;
	
	float rotationYAxis = 0.0f;
	float rotationXAxis = 0.0f;

	float velocityX = 0.0f;
	float velocityY = 0.0f;

	private Transform realTarget;
	private Vector3 position;
	private Quaternion rotation;

	public float OffsetY = 10;
	private bool _Android;
	private bool _OnDrag;

	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.Android) {
			_Android = true;
		}

		// Starting angles and pose come from the camera's current transform so the first frame
		// does not jump, and the camera holds its pose until a target is set.
		position = transform.position;
		rotation = transform.rotation;
		Vector3 angles = transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Drag state is read in Update because button up/down events can be missed between
		// FixedUpdate steps.
		if(Input.GetMouseButtonDown(0)) {
			_OnDrag = true;
		} else if(Input.GetMouseButtonUp(0)) {
			_OnDrag = false;
		}
	}

	void FixedUpdate(){
		if(target){
			if(_OnDrag) {
				// Horizontal speed scales with distance so an orbit feels similar at any zoom.
				velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;
				velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;
			}
			
			rotationYAxis += velocityX;
			rotationXAxis -= velocityY;
			
			// Only pitch is clamped; yaw accumulates without a limit.
			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);
			
			Quaternion fromRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
			Quaternion toRotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);

			rotation = toRotation;

			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);

			position = rotation * negDistance + new Vector3(target.position.x, target.position.y + OffsetY, target.position.z);

			RaycastHit hit;
			// When geometry lies between target and the camera's place, the camera stands where the
			// line meets it; the zoom distance is kept for when the view is clear again.
			if (Physics.Linecast (target.position, position, out hit)) {
				position = hit.point;
			}

			// Decays momentum so the orbit keeps drifting briefly after the drag ends.
			velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
			velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);
		}

		// Runs even without a target, easing toward the last computed pose (the start pose until
		// a target is set).
		MoveToTarget();
	}

	/// <summary>
	/// Wraps once by 360 before clamping; with the default -20 to 20 limits the clamp dominates.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

	/// <summary>
	/// Eases position and rotation toward the goal at 5 per second of frame time rather than
	/// snapping.
	/// </summary>
	void MoveToTarget(){
		if(transform.position != position || transform.rotation != rotation){
			transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * 5f);
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 5f);
		}
	}
}
