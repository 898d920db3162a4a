/*
 * Drives a rear-wheel WheelCollider vehicle from input read off the GameManager singleton, and
 * keeps a stack of passenger objects. Each frame during the action phase, while the door button is
 * not activated, Update derives engine RPM from the rear wheels and the current gear ratio, lets
 * ShiftGears pick a gear, then sets rear motor torque and rear steering. The GameManager's
 * currentGear chooses forward or reverse, while the CurrentGear field only indexes GearRatio.
 * Callers brake through PressBrake, FullStop and ReleaseBrake, and the ButtonShiftBox gear-shift
 * event stops the reverse sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerVehicle : MonoBehaviour {
	public float EngineTorque = 90.0f;
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	/// <summary>
	/// Wheel speed cap in rpm, checked in either direction; above it the rear motor torque is cut
	/// to zero.
	/// </summary>
	private const float MaxWheelRPM = 250;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;

	public GameObject DoorHolderExit;
	public GameObject DoorHolderEntrance;
	private List<GameObject> passengers;

	float MinWheelRPMForSound = 5.0f;
	private const float LOOP_SOUND_TIME = 2.7f;
	private const float DEFAULT_BRAKE_TORQUE = 5.0f;
	private const float ACTIVE_BRAKE_TORQUE = 1000.0f;
	private const float MAX_STEER_ANG = 2800.0f;

	private const float STEER_ADJUSTMENT_FACTOR = 0.05f;
	private const float BRAKE_TIME = 1.0f;

	public float[] GearRatio;
	public int CurrentGear;

	float EngineRPM;

	float soundTimer;
	bool playingSound;
	bool startSoundPlayed;

	ButtonShiftBox buttonShiftBox;
	ButtonDoor buttonDoor;
	
	// Use this for initialization
	void Start () {
		passengers = new List<GameObject>();
		buttonDoor = FindObjectOfType(typeof(ButtonDoor)) as ButtonDoor;
		// Moves the centre of mass 1 down and 0.8 forward in local space.
		rigidbody.centerOfMass += new Vector3(0.0f, -1.0f, 0.8f);
		RearLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;	
		RearRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;	
		soundTimer = LOOP_SOUND_TIME;	
		playingSound = false;
		buttonShiftBox = FindObjectOfType(typeof(ButtonShiftBox)) as ButtonShiftBox;
		// Start needs a ButtonShiftBox and a ButtonDoor in the scene, because Update and this
		// subscription use them directly.
		buttonShiftBox.OnGearShift+=GearShifted;
	}
	
	// Update is called once per frame
	void Update () {
		if (Singleton<GameManager>.Instance.stateManager.GetCurrentState() == Singleton<GameManager>.Instance.gameStates.actionPhase && !buttonDoor.IsActivated()) {
			// startSoundPlayed is only ever set here, so the start and running sounds play once
			// per component.
			if (!startSoundPlayed) {
				SoundManager.Instance.PlaySound("sfx_engineStart",this.gameObject);
				SoundManager.Instance.PlayLoopedSound("sfx_running", Singleton<GameManager>.Instance.soundVolume);
				startSoundPlayed = true;
			}
			// Example: rear wheels at 100 and 120 rpm with ratio 20 give (220)/2*20 = 2200 engine
			// rpm.
			EngineRPM = (RearLeftWheel.rpm + RearRightWheel.rpm) / 2 * GearRatio[CurrentGear];
			ShiftGears();
			soundTimer += Time.deltaTime;
			if (Singleton<GameManager>.Instance.accelerating) {
				if (Singleton<GameManager>.Instance.currentGear == 0) {
					RearLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
					RearRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];					
				} else {
					// playingSound keeps the reverse loop from being restarted every frame while
					// reversing.
					if (!playingSound) {
						SoundManager.Instance.PlayLoopedSound("sfx_reverse",Singleton<GameManager>.Instance.soundVolume);
						playingSound = true;
					}
					RearLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] *(-1);
					RearRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] *(-1);
				}
				if (Mathf.Abs(RearLeftWheel.rpm) > MaxWheelRPM || Mathf.Abs(RearRightWheel.rpm) > MaxWheelRPM) {
					RearLeftWheel.motorTorque = 0;
					RearRightWheel.motorTorque = 0;
				}			
			} else {
				// The reverse loop stops only once the left rear wheel is below 5 rpm either way.
				if (Mathf.Abs(RearLeftWheel.rpm) < MinWheelRPMForSound) {
					SoundManager.Instance.StopLoopedSound("sfx_reverse");
					playingSound = false;
				}
				RearLeftWheel.motorTorque = 0;
				RearRightWheel.motorTorque = 0;							
			}

			// Get the sign of the steering angle, so we steer in the right direction
			float steeringSign = Mathf.Sign(Singleton<GameManager>.Instance.acumWheelRotation);
			float steeringAbs = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);
			// Clamps the magnitude but keeps the sign: an accumulated rotation of 3000 becomes
			// 2800, or -3000 becomes -2800.
			float newSteeringAngle = steeringSign * Mathf.Clamp(steeringAbs, 0, MAX_STEER_ANG);

			if (rigidbody.velocity.magnitude > 12.0f) {
				// Above 12 m/s steering shrinks by 8/speed: 2800 gives 0.05*2800 = 140, and at 16
				// m/s that becomes 70.
				RearLeftWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * newSteeringAngle * 8 / rigidbody.velocity.magnitude;
				RearRightWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * newSteeringAngle * 8 / rigidbody.velocity.magnitude;
			} else {
				RearLeftWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * newSteeringAngle;
				RearRightWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * newSteeringAngle;
			}

		} 
	}
	
	/// <summary>
	/// Uses only the left rear wheel's rpm. When too fast it takes the lowest-index gear whose
	/// product is below MaxEngineRPM; when too slow, the highest-index gear whose product is above
	/// MinEngineRPM. If no gear qualifies, CurrentGear is kept. Example: ratios 4, 3, 2 at 900 rpm
	/// give 3600, 2700, 1800, so a Max of 3000 picks index 1.
	/// </summary>
	private void ShiftGears()
	{
		int AppropriateGear = CurrentGear;
		
		if (EngineRPM >= MaxEngineRPM) {
			AppropriateGear = CurrentGear;
			
			for (int i = 0; i < GearRatio.Length; i ++ ) {
				if (RearLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					break;
				}
			}
			CurrentGear = AppropriateGear;
		}
		
		if (EngineRPM <= MinEngineRPM) {
			AppropriateGear = CurrentGear;
			
			for (int j = GearRatio.Length-1; j >= 0; j -- ) {
				if (RearLeftWheel.rpm * GearRatio[j] > MinEngineRPM ) {		
					AppropriateGear = j;
					break;
				}
			}
			CurrentGear = AppropriateGear;
		}
	}

	public void PressBrake() {
		SoundManager.Instance.StopLoopedSound("sfx_reverse");
		playingSound = false;
		// The coroutine runs across later frames, while CurrentGear is reset to 0 at once.
		StartCoroutine(BrakeRoutine());
		CurrentGear = 0;
	}

	/// <summary>
	/// With BRAKE_TIME 1 this runs about one second, halving speed each frame, then zeroes it and
	/// restores default brakes.
	/// </summary>
	private IEnumerator BrakeRoutine() {
		float ElapsedTime = 0.0f;
		while (ElapsedTime < BRAKE_TIME) {
			ElapsedTime += Time.deltaTime/BRAKE_TIME;
			RearLeftWheel.brakeTorque += 0.01f*(Time.deltaTime/BRAKE_TIME);
			RearRightWheel.brakeTorque += 0.01f*(Time.deltaTime/BRAKE_TIME);
			// Halving every frame leaves about 1/1024 of the speed after ten frames.
			rigidbody.velocity*=0.5f;
			yield return null;
		}
		
		rigidbody.velocity = Vector3.zero;
		RearLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;	
		RearRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;	
		yield break;
	}

	public void FullStop() {
		// Holds the rear wheels with 1000 torque until ReleaseBrake restores the default of 5.
		RearLeftWheel.brakeTorque = ACTIVE_BRAKE_TORQUE;	
		RearRightWheel.brakeTorque = ACTIVE_BRAKE_TORQUE;	
		CurrentGear = 0;
	}

	public void ReleaseBrake() {
		RearLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;	
		RearRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;	
	}

	void GearShifted() {
		SoundManager.Instance.StopLoopedSound("sfx_reverse");
		playingSound = false;
	}

	public float GetRPM() {
		return EngineRPM;
	}

	public void AddPassenger(GameObject passenger) {
		passengers.Add(passenger);
	}

	public int GetPassengerCount() {
		return passengers.Count;
	}

	/// <summary>
	/// Passengers come out last in, first out; returns null when none remain.
	/// </summary>
	public GameObject GetPassenger() {
		if (passengers.Count > 0) {
			GameObject passenger = passengers[passengers.Count-1];
			passengers.RemoveAt(passengers.Count-1);
			return passenger;
		}
		return null;
	}

}
