/*
 * Exercises the bus level that Scene.BuildBus creates, through the World helpers. Each test drives
 * the static engine host with steps, held keys, trigger touches, collisions and clicks, then
 * checks transforms, wheel colliders, game state and the console lines caught in Heard. The
 * constructor caches the bus, its rigidbody, its rear-left wheel and the door button once the
 * scene exists. ClickDoorAtStop moves the bus to z = 30, sends the bus collider into the named
 * stop points, steps once and then clicks the door.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BusTests : World {
	/// <summary>
	/// xUnit creates a new instance for each test, so these handles always point into a freshly
	/// built scene.
	/// </summary>
	readonly PlayerVehicle bus;
	readonly Rigidbody body;
	readonly WheelCollider rearLeft;
	readonly ButtonDoor door;

	public BusTests() {
		Scene.BuildBus();
		bus = Get<PlayerVehicle>("Bus");
		body = bus.rigidbody;
		rearLeft = bus.RearLeftWheel;
		door = Get<ButtonDoor>("DoorButton");
	}

	void ClickDoorAtStop(params string[] points) {
		Find("Bus").transform.position = new Vector3(0, 0, 30);
		foreach (string point in points) Touch(point, "BusCollider");
		// One step runs between the trigger entries and the click, so the click lands on a later
		// frame than the touches.
		EngineHost.Step();
		Click("DoorButton");
	}

	[Fact]
	public void AiTrafficFollowsItsLoopOnlyWhenActivated() {
		Get<AIVehicle>("AICar2").isActivated = false;
		Vector3 parked = Find("AICar2").transform.position;
		Transform car = Find("AICar1").transform;
		// The route ends at WP1 again, so the car has to close the whole loop and return to its
		// start.
		string[] route = { "WP1", "WP2", "WP3", "WP4", "WP1" };
		int reached = 0;
		// The loop gives up after 2000 steps and stops early once all five waypoints are reached.
		for (int step = 0; step < 2000 && reached < route.Length; step++) {
			EngineHost.Step();
			// Waypoints count only in order, and only within 4 units of the car.
			if (Vector3.Distance(car.position, Find(route[reached]).transform.position) < 4) reached++;
		}
		Assert.Equal(route.Length, reached);
		Assert.Equal(parked, Find("AICar2").transform.position);
	}

	[Fact]
	public void TrafficStartsWhenTheBusColliderEntersItsTriggerAndStopsAtAnyCollision() {
		Transform car = Find("TrafficCar").transform;
		EngineHost.Step();
		// Touching with the Bus object rather than BusCollider leaves the car at x = -10.
		Touch("TrafficTrigger", "Bus");
		EngineHost.Run(1);
		Assert.Equal(-10, car.position.x);
		Touch("TrafficTrigger", "BusCollider");
		EngineHost.Run(1);
		Assert.True(car.position.x > -9);
		Hit("TrafficCar", "Kid1");
		EngineHost.Run(1);
		// The car's x one second after the hit must still hold a second later, compared to 2
		// decimal places.
		float stopped = car.position.x;
		EngineHost.Run(1);
		Assert.Equal(stopped, car.position.x, 2);
	}

	[Fact]
	public void HoldingUpDrivesThroughTheGearsWithEngineSoundsAndTheWheelSteers() {
		// Left stays held for the whole 6 seconds of throttle.
		EngineHost.SetKey(KeyCode.LeftArrow, true);
		Hold(KeyCode.UpArrow, 6);
		Assert.Equal(2, bus.CurrentGear);
		Assert.True(body.velocity.z > 10);
		Assert.Contains("sound sfx_engineStart", Heard);
		Assert.Contains("sound sfx_running starts looping", Heard);
		EngineHost.SetKey(KeyCode.LeftArrow, false);
		EngineHost.Run(2);
		Assert.Equal(0, bus.CurrentGear);
		// The expected angle is 0.05 × -360 × 6 = -108. It still holds 2 seconds after Left is
		// released and is compared to whole degrees.
		Assert.Equal(0.05f * -360 * 6, rearLeft.steerAngle, 0);
	}

	[Fact]
	public void ReverseDrivesBackWithItsLoopUntilTheGearIsShiftedBack() {
		bool shifted = false;
		EngineHost.Step();
		// The handler is attached after the first step and only raises a flag.
		Get<ButtonShiftBox>("GearButton").OnGearShift += () => shifted = true;
		Click("GearButton");
		Assert.True(shifted);
		Hold(KeyCode.UpArrow, 1);
		Assert.True(rearLeft.motorTorque < 0);
		Assert.True(body.velocity.z < 0);
		Assert.Contains("sound sfx_reverse starts looping", Heard);
		Click("GearButton");
		Assert.Equal(0, Game.currentGear);
		Assert.Contains("sound sfx_reverse stops", Heard);
		// Stopping the reverse loop must leave the running loop alone.
		Assert.DoesNotContain("sfx_running stops", Heard);
	}

	[Fact]
	public void TorqueIsCutWhileARearWheelTurnsOver250Rpm() {
		EngineHost.SetKey(KeyCode.UpArrow, true);
		// A 0.04 s warm-up runs before the per-step checks begin.
		EngineHost.Run(0.04f);
		int cuts = 0;
		for (int step = 0; step < 500; step++) {
			EngineHost.Step();
			bool over = rearLeft.rpm > 250 || bus.RearRightWheel.rpm > 250;
			// On every step the torque is zero exactly when either rear wheel is over 250 rpm.
			Assert.Equal(over, rearLeft.motorTorque == 0);
			if (over) cuts++;
		}
		// This proves that the cut branch was reached at least once.
		Assert.True(cuts > 0);
	}

	[Fact]
	public void NothingDrivesTheBusAfterDefeat() {
		EngineHost.Step();
		Game.stateManager.PushState(Game.gameStates.defeat);
		Hold(KeyCode.UpArrow, 1);
		Assert.Equal(0, body.velocity.z);
	}

	[Fact]
	public void PressBrakeStopsTheBusInAboutASecond() {
		EngineHost.Step();
		body.velocity = new Vector3(0, 0, 10);
		bus.PressBrake();
		EngineHost.Run(0.1f);
		Assert.InRange(body.velocity.z, 0, 1);
		EngineHost.Run(1);
		// Brake torque of 5 is also what the door test expects once boarding ends.
		Assert.Equal(5, rearLeft.brakeTorque);
	}

	[Fact]
	public void FullStopHoldsTheBusUntilReleaseBrake() {
		EngineHost.Step();
		bus.FullStop();
		EngineHost.SetKey(KeyCode.UpArrow, true);
		EngineHost.Run(1);
		Assert.Equal(0, body.velocity.z);
		bus.ReleaseBrake();
		EngineHost.Run(1);
		Assert.True(body.velocity.z > 0);
	}

	[Fact]
	public void OverEveryStopPointTheDoorOpensTheChildrenBoardOneByOneAndTheDoorCloses() {
		EngineHost.Step();
		ClickDoorAtStop("StopPoint1");
		Assert.False(door.IsActivated());
		// StopPoint1 was entered and never exited, so the bus is now inside both points, and only
		// then does the door activate.
		ClickDoorAtStop("StopPoint2");
		Assert.True(door.IsActivated());
		EngineHost.SetKey(KeyCode.UpArrow, true);
		EngineHost.Run(2.5f);
		Assert.Equal(1, bus.GetPassengerCount());
		// While a child boards, the held Up key gives no motor torque.
		Assert.Equal(0, rearLeft.motorTorque);
		EngineHost.Run(3);
		Assert.Equal(2, bus.GetPassengerCount());
		Assert.False(door.IsActivated());
		Assert.Equal(5, rearLeft.brakeTorque);
	}

	[Fact]
	public void AtTheGoalThePassengersLeaveLastInFirstOutAndTheLastArrivalWins() {
		EngineHost.Step();
		ClickDoorAtStop("StopPoint1", "StopPoint2");
		// Six seconds covers both boardings, which took 2.5 s and then 3 s in the door test.
		EngineHost.Run(6);
		foreach (string point in new[] { "StopPoint1", "StopPoint2" })
			Find(point).SendMessage("OnTriggerExit", Find("BusCollider").collider);
		Find("Bus").transform.position = new Vector3(0, 0, 80);
		Touch("GoalPoint", "BusCollider");
		EngineHost.Step();
		Click("DoorButton");
		// Kid2 is the first out, at z = 78, 2 units short of the bus at z = 80.
		Assert.Equal(78, Find("Kid2").transform.position.z, 2);
		Assert.Equal(1, bus.GetPassengerCount());
		EngineHost.Run(4);
		Assert.Same(Game.gameStates.actionPhase, State);
		EngineHost.Run(2);
		Assert.Equal(2, Get<GoalArea>("GoalArea").GetPassengerCount());
		Assert.Same(Game.gameStates.victory, State);
	}

	[Fact]
	public void ACheckpointCountsAVehicleOnceWithItsSoundAndIsGone() {
		// The reference is kept because Unity's bool conversion of a GameObject becomes false once
		// it is destroyed.
		GameObject checkPoint = Find("CheckPoint1");
		EngineHost.Step();
		// The BusCollider entry counts nothing, and only the Bus object's entry does.
		Touch("CheckPoint1", "BusCollider");
		Assert.True(checkPoint);
		Touch("CheckPoint1", "Bus");
		Assert.Equal(1, Get<Vehicle>("Bus").GetCheckPointCount());
		Assert.Contains("sound sfx_checkpoint", Heard);
		Assert.False(checkPoint);
	}

	[Fact]
	public void HittingAnObstacleCrashesWithSoundAndEffectThenDefeatHalfASecondLater() {
		EngineHost.Step();
		Hit("Bus", "TrafficCar");
		// A traffic car is no obstacle for the crash.
		Assert.DoesNotContain("sfx_crash", Heard);
		Hit("Bus", "Wall");
		Hit("Bus", "Wall");
		Assert.Contains("sound sfx_crash", Heard);
		Assert.Equal(Find("Wall").transform.position, Find("FxCrash(Clone)").transform.position);
		// At 0.48 s the defeat is still pending, and the next step pushes it.
		EngineHost.Run(0.48f);
		Assert.Same(Game.gameStates.actionPhase, State);
		EngineHost.Step();
		Assert.Same(Game.gameStates.defeat, State);
		// The second contact pushes no second defeat: the stack holds actionPhase and defeat.
		EngineHost.Run(1);
		// The private states field is read through reflection and cast to ICollection to get its
		// Count.
		Assert.Equal(2, ((ICollection)typeof(StateManager).GetField("states", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(Game.stateManager)).Count);
	}
}
