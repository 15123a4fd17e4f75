/*
 * Moves the main camera along x over a level map. MoveCamera sets a target that Move approaches
 * each frame. PanCamera drags the view while the left or right mouse button is held, then lets it
 * glide with decaying inertia after release. A press cancels any target glide. The static
 * isDragging flag tells level buttons that a release ended a drag rather than a click.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	float y;
	float z = -10f;
	public float maxSpeed;		// The maximum speed you are trying to reach
	public float minSpeed;		// The speed you start with
	public float acceleration;	// The higher the distance to the newPosition, the higher acceleration should be
	public float deceleration;	// The higher the distance to the newPosition, the lower deceleration should be
	public float snapDistance;	// If the camera is closer to the newPosition than this distance, it will snap

	float currentSpeed;

	public Vector3 newPosition;
	public float edge_x_left;
	public float edge_x_right;

	bool isMoving;
	bool isMobile;

	#region fields for moving camera with mouse
	public float speedDecay = 0.5f;
	private Vector3 lastMousePos = Vector3.zero;

	public static bool isDragging = false;
	private Vector3 dragStartPos = new Vector3();
	private float force_X = 0;
	#endregion

	Camera cam;

	private void Awake() {
		isMobile = Application.isMobilePlatform;
	}

	void Start() {
		cam = Camera.main;
	}

	// Update is called once per frame
	void Update () {
		// Target glides still advance in pause, settings and instructions modes; only panning
		// stops, and lastMousePos keeps following the pointer so resuming causes no jump.
		if (isMoving)
			Move();
		if (HUD.hudMode == HUD.HUDMode.Pause || HUD.hudMode == HUD.HUDMode.Settings || HUD.hudMode == HUD.HUDMode.Instructions){
            lastMousePos = Input.mousePosition;
            return;
        }

		PanCamera();
	}

	/// <summary>
	/// Only x follows the request; z and y come from the fields. On mobile platforms the request is
	/// ignored.
	/// </summary>
	public void MoveCamera(Vector3 pos) {
		pos.z = z;
		pos.y = y;
		if (!isMobile) {
			newPosition = pos;

			isMoving = true;
		}
	}

	void Move() {
		float distance = Vector3.Distance(cam.transform.position, newPosition);

		if (distance <= snapDistance) {
			currentSpeed = 0;
            cam.transform.position = newPosition;
            isMoving = false;
			return;
		}

		// Speed is capped at distance times deceleration, but not below minSpeed, so it falls as
		// the target nears; e.g. distance 4, deceleration 2 and speed 10 give 8. Otherwise speed
		// grows by distance times acceleration per second, up to maxSpeed.
		if (currentSpeed > distance * deceleration) {
			currentSpeed = distance * deceleration;
			if (currentSpeed < minSpeed) {
				currentSpeed = minSpeed;
			} 
		}
		else {
			currentSpeed += (distance * acceleration) * Time.deltaTime;
			if (currentSpeed > maxSpeed) {
				currentSpeed = maxSpeed;
			}
		}

		Vector3 normalizedDirection = Vector3.Normalize(newPosition - cam.transform.position);


		cam.transform.position += normalizedDirection * currentSpeed * Time.deltaTime;
	}

	void PanCamera() {

		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)){
			lastMousePos = Input.mousePosition;
			isMoving = false;
			isDragging = false;

			dragStartPos = Input.mousePosition;
			force_X = 0;
		}

		if (Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
			isMoving = false;
			Vector3 mousePos = Input.mousePosition;

            if (mousePos != lastMousePos){

				// Moving more than 20 screen pixels from the press point marks a drag. Only the
				// next press clears the flag, so it is still true when a button's mouse-up runs.
				if (!isDragging && Vector3.Distance(mousePos, dragStartPos) > 20){
					isDragging = true;
				}

                Vector3 delta = cam.ScreenToWorldPoint(mousePos) - cam.ScreenToWorldPoint(lastMousePos);
                delta.z = delta.y = 0;

				force_X = delta.x;

                Vector3 target = cam.transform.position - delta;

                if (target.x < edge_x_left) {
                    target.x = edge_x_left;
                }
                else if (target.x > edge_x_right) {
                    target.x = edge_x_right;
                }

                cam.transform.position = target;
            }

			lastMousePos = Input.mousePosition;
			return;
		}

		if (force_X != 0){

			Vector3 target = cam.transform.position;
			target.x = Mathf.Clamp(target.x - force_X, edge_x_left, edge_x_right);
			cam.transform.position = target;

			float sign = Mathf.Sign(force_X);
		    // After release, the per-frame offset shrinks by speedDecay per second and is zeroed
		    // once its sign flips; e.g. 0.3 with speedDecay 0.5 and 0.1 s frames becomes 0.25.
		    force_X -= speedDecay * Time.deltaTime * sign;

			if (Mathf.Sign(force_X) != sign){
				force_X = 0;
			}
		}
	}
}
