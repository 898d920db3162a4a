using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public LayerMask layerToCheck;

	private float shakeInt;//camera shake intensity
	private float decrease = 5;//decreasement in percent per sec
	private float magnitude = 0.025f;//magnitude

	// Update is called once per frame
	void FixedUpdate () {
		// With no target the camera stays where it is.
		if(!target){

			return;
		}

		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// In FixedUpdate deltaTime is the fixed step: damping 3 with a 0.02 s step closes 6% of
		// the yaw gap per step.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler(target.transform.eulerAngles.x, currentRotationAngle, target.transform.eulerAngles.z);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Look at the target, then raise the camera along its up axis
		transform.LookAt(target);
		// Applied after LookAt, so height follows the camera's own tilt.
		transform.position += transform.up * height;

		///////// CAMERA SHAKE /////////
		if(shakeInt < 0){shakeInt = 0;}
		if(shakeInt != 0){
			// Loses 5 × intensity per second, e.g. 10% per 0.02 s step.
			shakeInt -= decrease*shakeInt*Time.deltaTime;
		}

		Quaternion cameraRotation = transform.rotation;
		
		if(shakeInt > 0){
			cameraRotation.x += Random.Range(-magnitude*shakeInt, magnitude*shakeInt);
			cameraRotation.y += Random.Range(-magnitude*shakeInt, magnitude*shakeInt);
			cameraRotation.z += Random.Range(-magnitude*shakeInt, magnitude*shakeInt);
		}

		transform.rotation = cameraRotation;
	}

	public void CameraShake() {
		// Sets rather than adds, so repeated shakes don't stack.
		shakeInt = 0.25f;
	}
}
