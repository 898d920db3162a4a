/*
 * Flies a plane with a Rigidbody, pushing forward and lift forces and setting its rotation every
 * physics step. Throttle, banking, pitch and yaw targets come from keys read in FixedUpdate or
 * from the public Set methods. FixedUpdate then eases the applied values toward these targets with
 * Lerp. A coroutine polls the distance to the ground every 0.1 seconds; this drives the landing
 * gear animation and scales banking and pitch input near the ground. Touching an obstacle switches
 * the plane to earthbound mode, which lowers the minimum thrust and the lift.
 */
using UnityEngine;
using System.Collections;
public class PlaneMovement : MonoBehaviour {
	
	public float throttleForce = 1f;
	public float liftForce = 1f;
	public float bankingForce = 1f;
	public float pitchForce = 1f;
	public float yawForce = 1f;
	
	private float throttleSpeed;

	private const float maxThrottleSpeed = 75000f;
	private const float minAirThrottleSpeed = 5000f;
	
	private const float maxBankingAngle = 40f;
	private const float maxPitchAngle = 20f;
	private const float maxYawAngle = 0f;
	
	private float planeSpeed;
	
	private const float maxPlaneSpeed = 20f;
	private const float maxPlaneSpeedForRotation = 100f;
	
	public bool startFlying;
	
	private float clampedPlaneSpeed;
	
	const float minDrag = 0f;
	const float maxDrag = 5f;
	
	private float dampedThrottleSpeed;
	
	private float bankingRotation;
	private float dampedRotation;
	
	private float pitchTorque;

	private float yawTorque;
	private float yawFromRotationTorque;
	
	private float dampedYaw;
	private float dampedPitch;
	
	const float maxVelocity = 200f;
	Rigidbody myRigidBody;
	
	private float distanceFromGround;
	/// <summary>
	/// Indexed by currentLevelIndex minus 1, so level indices start at 1. Indices 1 to 15 give a
	/// gear threshold of 4, and 16 to 20 give 6.
	/// </summary>
	private float[] planeHeightByLevel = new float[]{4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,6,6,6,6,6};
	public bool earthbound;
	public LayerMask colisionLayerMask;

	void Start () 
	{
		myRigidBody = rigidbody;
		
		StartCoroutine(CheckLandingGearRoutine());
		
		if(startFlying)
		{
			// Starting in the air uses half of maxThrottleSpeed, applied at once without easing,
			// plus one step of drag and lift. This lift caps forward speed at 50 rather than at
			// 30.
			throttleSpeed = 37500f;
			dampedThrottleSpeed = throttleSpeed;

			dampedThrottleSpeed = Mathf.Clamp(dampedThrottleSpeed, 0, maxThrottleSpeed);
			myRigidBody.AddForce(transform.forward*dampedThrottleSpeed);
			
			Vector3 horizontalSpeed = new Vector3(myRigidBody.velocity.x,0,myRigidBody.velocity.z);
			myRigidBody.drag = Mathf.Lerp(minDrag, maxDrag, horizontalSpeed.magnitude / maxVelocity);
			myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude, 0, 50));
			earthbound = false;

			StartCoroutine(WaitAndPlaySounds());
		}
		else
		{
			earthbound = true;
			throttleSpeed = 0f;
			myRigidBody.velocity = Vector3.zero;
		}
	}
	
	bool wheelsUp;
	
	IEnumerator CheckLandingGearRoutine ()
	{	
		while(true) {
			yield return new WaitForSeconds(0.1f);
			
			// The ray starts 0.1 above the pivot, points along the plane's down axis and reaches
			// 10 units. A miss counts as 30, which also takes SetPitchTorque out of its
			// near-ground branch.
			Ray ray = new Ray(transform.position + new Vector3(0,0.1f,0), transform.up * -1);
			RaycastHit hitInfo;
			if(Physics.Raycast(ray, out hitInfo, 10, colisionLayerMask)) {
				distanceFromGround = hitInfo.distance;
			} else {
				distanceFromGround = 30;
			}
			
			if(distanceFromGround > planeHeightByLevel[Singleton<GameManager>.Instance.currentLevelIndex-1]) {
				// wheelsUp makes the gear animation play once per crossing: forward when climbing
				// past the threshold, and reversed at speed -1 when dropping back below it.
				if(!wheelsUp) {
					raisedWheelsAnim["subidaDeRuedas"].speed = 1;
					raisedWheelsAnim.Play();
					wheelsUp = true;
				}
			} else if(wheelsUp) {
				wheelsUp = false;
				raisedWheelsAnim["subidaDeRuedas"].speed = -1;
				raisedWheelsAnim.Play();
			}
		}
	}

	void FixedUpdate()
	{
		planeSpeed = myRigidBody.velocity.magnitude;
		
		clampedPlaneSpeed = Mathf.Clamp(planeSpeed,0,maxPlaneSpeed);

		if(Input.GetKey (KeyCode.UpArrow))
			throttleSpeed += throttleForce * 5f;
		if(Input.GetKey (KeyCode.DownArrow))
			throttleSpeed -= throttleForce * 5f;

		if(earthbound)
		{
			dampedThrottleSpeed = Mathf.Lerp(dampedThrottleSpeed, throttleSpeed, Time.deltaTime * 0.1f);
		}
		else
		{
			dampedThrottleSpeed = Mathf.Lerp(dampedThrottleSpeed, throttleSpeed, Time.deltaTime * 0.25f);
		}
		
		// In the air, thrust never falls below 5000, so the plane keeps pushing forward; on the
		// ground it can reach 0.
		dampedThrottleSpeed = Mathf.Clamp(dampedThrottleSpeed, (earthbound) ? 0 : minAirThrottleSpeed, maxThrottleSpeed);
		myRigidBody.AddForce(transform.forward*dampedThrottleSpeed);

		
		if(!startFlying && throttleSpeed != 0 && !playingEngineSound) {
			SoundManager.Instance.PlaySound("sfx_takeOffStart", gameObject);
			StartCoroutine(StartTakeOffLoop());
			playingEngineSound = true;
		}
		
		Vector3 horizontalSpeed = new Vector3(myRigidBody.velocity.x,0,myRigidBody.velocity.z);
		// Drag rises linearly with horizontal speed, from 0 at rest to 5 at speed 200; Lerp clamps
		// it at 5 beyond that.
		myRigidBody.drag = Mathf.Lerp(minDrag, maxDrag, horizontalSpeed.magnitude / maxVelocity);
		
		
		
		if(earthbound) 
		{
			// Lift follows forward speed: speed times 0.1 on the ground and times 1.25 in the air,
			// both capped at 30. In the air the cap is already reached at a forward speed of 24.
			myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude * 0.1f, 0, 30));
		}
		else
		{
			myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude * 1.25f,0,30));
		}
		// Euler z runs from 0 to 360; this maps it to -180 to 180 so that left and right roll have
		// opposite signs, e.g. 350 becomes -10.
		float normalizedAngle = (transform.rotation.eulerAngles.z > 180 ? transform.rotation.eulerAngles.z - 360 : transform.rotation.eulerAngles.z);
		
		dampedRotation = Mathf.Lerp(dampedRotation, bankingRotation, Time.deltaTime * 2);
		transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, dampedRotation);		
			
		/* ===================== FORCES ===================== */
		
		if(bankingRotation >= 0)
		{
			if(normalizedAngle > 0 )
			{
				// Rolling in the banking direction adds yaw that grows with the square of the roll
				// angle. At roll 20, speed 20 and yawForce 1 it is -(20 × 400 × 0.0025) = -20.
				// Rolling against the banking direction lets this yaw decay toward 0.
				yawFromRotationTorque = -yawForce * clampedPlaneSpeed * normalizedAngle * normalizedAngle * 0.0025f;
			}
			else
			{
				yawFromRotationTorque = Mathf.Lerp(yawFromRotationTorque, 0, Time.deltaTime * 5f);
			}
		}
		else if(bankingRotation < 0)
		{
			if(normalizedAngle < 0 )
			{
				yawFromRotationTorque = yawForce * clampedPlaneSpeed * -normalizedAngle  * -normalizedAngle * 0.0025f  ;
			}
			else
			{
				yawFromRotationTorque = Mathf.Lerp(yawFromRotationTorque, 0, Time.deltaTime * 5f);
			}
		}		

		if(Input.GetKey(KeyCode.W))
			pitchTorque = pitchForce * clampedPlaneSpeed * clampedPlaneSpeed * 0.02f ;
		else if(Input.GetKey(KeyCode.S))
			pitchTorque = -pitchForce * clampedPlaneSpeed * clampedPlaneSpeed * 0.02f ;
		
		dampedPitch = Mathf.Lerp(dampedPitch, pitchTorque, Time.deltaTime * 2);
		transform.eulerAngles = new Vector3(dampedPitch, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
		
		if(Input.GetKey(KeyCode.LeftArrow))
			yawTorque =  -yawForce * clampedPlaneSpeed;
		else if(Input.GetKey(KeyCode.RightArrow))
			yawTorque = yawForce * clampedPlaneSpeed;
		
		dampedYaw = Mathf.Lerp(dampedYaw, yawFromRotationTorque + yawTorque, Time.deltaTime * 5);
		transform.RotateAround(Vector3.up, dampedYaw * 0.0001f);
		
	}
	
	//Throttle goes from 0 to 1
	public void SetThrottleSpeed(float percentage)
	{
		throttleSpeed = maxThrottleSpeed * percentage;
	}
	
	//BankingRotation goes from -40 to 40
	public void SetBankingRotation(float percentage)
	{
		if(percentage != 0)
		{	
			// Below 10 units from the ground, the bank is scaled by speed over 300. At speed 30, a
			// full input gives 4 degrees instead of 40.
			if(distanceFromGround < 10) {
				bankingRotation = percentage * maxBankingAngle * (myRigidBody.velocity.magnitude/300);
			} else {
				bankingRotation = percentage * maxBankingAngle;
			}
		}
		else
		{
			yawFromRotationTorque = 0;
			bankingRotation = 0;
		}
	}

	//PitchRotation goes from -20 to 20
	public void SetPitchTorque(float percentage)
	{
		// Near the ground, pitch input is cut to a fifth and grows with height. With a level index
		// below 10, a full input gives 4 at distance 0 and 8 at 7.5 units.
		if(distanceFromGround < 30) {
			if(Singleton<GameManager>.Instance.currentLevelIndex < 10) {
				pitchTorque = percentage * maxPitchAngle * 0.2f * (1 + distanceFromGround/7.5f);
			} else {
				pitchTorque = percentage * maxPitchAngle * 0.2f * (1 + distanceFromGround/15.5f);
			}
		} else {
			pitchTorque = percentage * maxPitchAngle;
		}
	}
	
	public void SetYawTorque(float torque)
	{
		// Inputs within ±0.015 count as zero. Beyond that only the sign matters, giving half of
		// the keyboard yaw.
		if(torque < -0.015f || torque > 0.015f) {
			yawTorque = yawForce * clampedPlaneSpeed * Mathf.Sign(torque) * 0.5f;
		} else {
			yawTorque = 0;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "OBSTACLE") {
			earthbound = true;
			StartCoroutine(ShakeRoutine());
		}
	}
	
	IEnumerator ShakeRoutine()
	{
		yield return new WaitForSeconds (0.1f);
		// The shake runs only if earthbound is still set after 0.1 seconds, that is, no obstacle
		// exit has cleared it.
		if(earthbound) {
			Camera.mainCamera.GetComponent<SmoothFollow>().CameraShake();
		}
	}	
	
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == "OBSTACLE") {
			earthbound = false;
		}
	}
	
	public Animation raisedWheelsAnim;
	
	bool playingEngineSound;
	IEnumerator WaitAndPlaySounds ()
	{
		yield return new WaitForSeconds(2);
		
		playingEngineSound = true;
		
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
	}
	
	IEnumerator StartTakeOffLoop ()
	{
		yield return new WaitForSeconds(6.59f);
		
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
		
		playingEngineSound = true;
	}
}
