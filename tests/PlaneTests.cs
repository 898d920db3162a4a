/*
 * Exercises the first plane level from Scene.BuildPlane(1). It covers keyboard and SendMessage
 * touch input, the wheel animation by height and level, the earthbound flag with camera shake,
 * cargo defeat, and the SmoothFollow camera. The constructor steps once so the components start
 * before any test input. Twin builds an unshaken reference camera, so the main camera's rotation
 * can be compared with it. Lift teleports the plane and lets 0.2 s pass.
 */
using UnityEngine;
using Xunit;

public class PlaneTests : World {
	readonly Transform plane;
	readonly Transform camera;

	public PlaneTests() {
		Scene.BuildPlane(1);
		plane = Find("Plane").transform;
		camera = Find("MainCamera").transform;
		EngineHost.Step();
	}

	// A second camera on the plane, as the main one would be without its shake.
	Transform Twin() {
		GameObject twin = new GameObject("Twin");
		twin.transform.position = camera.position;
		twin.AddComponent<SmoothFollow>().target = plane;
		return twin.transform;
	}

	/// <summary>
	/// The plane is placed straight above the origin at the given height.
	/// </summary>
	void Lift(float height) {
		plane.position = new Vector3(0, height, 0);
		EngineHost.Run(0.2f);
	}

	[Fact]
	public void TheKeyboardThrottleTakesOffWithItsSoundsThenPitchesAndYaws() {
		Hold(KeyCode.UpArrow, 2);
		Assert.Contains("sound sfx_takeOffStart", Heard);
		Assert.True(plane.rigidbody.velocity.z > 5);
		Assert.True(plane.position.y > 0.5f);
		Assert.True(plane.rigidbody.drag > 0);
		// The take-off loop starts between 6.5 s and 6.7 s after throttle begins.
		EngineHost.Run(4.5f);
		Assert.DoesNotContain("sfx_takeOffLoop", Heard);
		EngineHost.Run(0.2f);
		Assert.Contains("sound sfx_takeOffLoop starts looping", Heard);
		// W stays held, and together with Left for 1 s it pitches the nose to 1–90° and turns
		// forward.x negative.
		EngineHost.SetKey(KeyCode.W, true);
		Hold(KeyCode.LeftArrow, 1);
		Assert.InRange(plane.eulerAngles.x, 1, 90);
		Assert.True(plane.forward.x < -0.01f);
	}

	[Fact]
	public void TouchControlsSetThrottleYawBeyondItsDeadZoneBankAndPitch() {
		GameObject go = plane.gameObject;
		go.SendMessage("SetThrottleSpeed", 1f);
		EngineHost.Run(1);
		Assert.True(plane.rigidbody.velocity.z > 30);
		// A yaw of 0.01 lies inside the dead zone, so forward.x stays within 1e-4 of zero, while
		// 0.02 turns it.
		go.SendMessage("SetYawTorque", 0.01f);
		EngineHost.Run(0.5f);
		Assert.InRange(plane.forward.x, -1e-4f, 1e-4f);
		go.SendMessage("SetYawTorque", 0.02f);
		EngineHost.Run(0.5f);
		Assert.True(plane.forward.x > 0.01f);
		go.SendMessage("SetBankingRotation", 1f);
		go.SendMessage("SetPitchTorque", -1f);
		EngineHost.Run(1);
		// Euler angles wrap into 0–360, so the negative pitch shows up as 270–359.
		Assert.InRange(plane.eulerAngles.z, 1, 90);
		Assert.InRange(plane.eulerAngles.x, 270, 359);
	}

	[Fact]
	public void TheWheelsRiseOverTheLevelHeightAndLowerAtOrBelowIt() {
		AnimationState wheels = plane.GetComponent<Animation>()["subidaDeRuedas"];
		Lift(4.5f);
		// At 4.5 the wheel clip plays forward, and at 3.5 its speed becomes -1 to run it back.
		Assert.Contains("Plane plays subidaDeRuedas at speed 1", Heard);
		Lift(3.5f);
		Assert.Equal(-1, wheels.speed);
		// Levels 16 to 20 raise them only over 6.
		Game.currentLevelIndex = 20;
		Lift(4.5f);
		Assert.Equal(-1, wheels.speed);
		Lift(6.5f);
		Assert.Equal(1, wheels.speed);
	}

	[Fact]
	public void OnAnObstacleThePlaneIsEarthboundAndTheCameraShakesIfItStaysThere() {
		PlaneMovement movement = plane.GetComponent<PlaneMovement>();
		Transform twin = Twin();
		// An exit with no contact before it leaves earthbound false.
		Hit("Plane", "Runway", "OnCollisionExit");
		Assert.False(movement.earthbound);
		Hit("Plane", "Runway");
		EngineHost.Run(0.06f);
		Hit("Plane", "Runway", "OnCollisionExit");
		// A 0.06 s contact followed by an exit gives no shake, so the camera still matches the
		// twin.
		EngineHost.Run(0.2f);
		Assert.Equal(twin.rotation, camera.rotation);
		Hit("Plane", "Runway");
		// Only a contact that stays sets earthbound and shakes the camera.
		Assert.True(movement.earthbound);
		EngineHost.Run(0.2f);
		Assert.NotEqual(twin.rotation, camera.rotation);
	}

	[Fact]
	public void CargoOnTheGroundIsDefeatHalfASecondLater() {
		Hit("Cargo", "Runway");
		EngineHost.Run(1);
		Hit("Cargo", "Field");
		// Cargo on the Runway gives no defeat, but on the Field the defeat comes between 0.4 s and
		// 0.5 s.
		EngineHost.Run(0.4f);
		Assert.Same(Game.gameStates.actionPhase, State);
		EngineHost.Run(0.1f);
		Assert.Same(Game.gameStates.defeat, State);
	}

	[Fact]
	public void TheCameraFollowsBehindAndAboveStaysWithoutATargetAndItsShakeFades() {
		Transform twin = Twin();
		plane.position = new Vector3(10, 20, 30);
		EngineHost.Step();
		// With the plane at (10, 20, 30), the camera sits 10 units behind and 5 above it.
		Assert.True(Vector3.Distance(new Vector3(10, 25, 20), camera.position) < 0.01f);
		SmoothFollow follow = camera.GetComponent<SmoothFollow>();
		follow.CameraShake();
		EngineHost.Step();
		Assert.NotEqual(twin.rotation, camera.rotation);
		EngineHost.Run(3);
		Assert.True(Vector3.Distance(twin.forward, camera.forward) < 1e-4f);
		// Without a target the camera holds still even though the plane moves.
		follow.target = null;
		Vector3 still = camera.position;
		plane.position = Vector3.zero;
		EngineHost.Step();
		Assert.Equal(still, camera.position);
	}
}
