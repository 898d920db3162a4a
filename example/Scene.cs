using UnityEngine;

/// <summary>
/// What a Unity scene would hold: the objects of the bus level and of the plane level, built in code.
/// </summary>
public static class Scene {
	public const int GroundLayer = 8;

	/// <summary>
	/// Position is set before the parent, and the parent setter keeps the world position, so every
	/// coordinate given here is a world one.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged") {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, z);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static BoxCollider Box(GameObject go, float x, float y, float z, bool isTrigger = false) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = isTrigger;
		return box;
	}

	static GameManager Common(int level, Transform followed) {
		GameManager gameManager = Make("GameManager", 0, 0, 0).AddComponent<GameManager>();
		gameManager.currentLevelIndex = level;
		// These names must match those the game asks SoundManager for; an unknown name finds no
		// clip.
		string[] sounds = { "sfx_checkpoint", "sfx_crash", "sfx_engineStart", "sfx_running", "sfx_reverse", "sfx_takeOffStart", "sfx_takeOffLoop" };
		Make("SoundManager", 0, 0, 0).AddComponent<SoundManager>().clips = System.Array.ConvertAll(sounds, s => new AudioClip(s));
		// The MainCamera tag is what Camera.mainCamera looks for.
		GameObject camera = Make("MainCamera", 0, 5, -10, null, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>().target = followed;
		return gameManager;
	}

	public static void BuildBus() {
		GameObject bus = Make("Bus", 0, 0, 0, null, "VEHICLE");
		Box(bus, 2.5f, 3, 10);
		bus.AddComponent<Rigidbody>();
		bus.AddComponent<Vehicle>();
		PlayerVehicle player = bus.AddComponent<PlayerVehicle>();
		// Each ratio times 250 wheel rpm passes MaxEngineRPM, and EngineTorque over each beats the default brake.
		player.GearRatio = new float[] { 16, 13, 11 };
		Box(Make("BusCollider", 0, 0, 0, bus, "VEHICLE_COLLIDER"), 2.5f, 3, 10, true);
		player.DoorHolderEntrance = Make("DoorEntrance", 1.5f, 0, 3, bus);
		player.DoorHolderExit = Make("DoorExit", 1.5f, 0, -2, bus);
		player.FrontLeftWheel = Make("FrontLeft", -1, 0, 3, bus).AddComponent<WheelCollider>();
		player.FrontRightWheel = Make("FrontRight", 1, 0, 3, bus).AddComponent<WheelCollider>();
		player.RearLeftWheel = Make("RearLeft", -1, 0, -3, bus).AddComponent<WheelCollider>();
		player.RearRightWheel = Make("RearRight", 1, 0, -3, bus).AddComponent<WheelCollider>();
		GameManager gameManager = Common(1, bus.transform);
		Make("GearButton", 0, 0, 0).AddComponent<ButtonShiftBox>();
		Make("DoorButton", 0, 0, 0).AddComponent<ButtonDoor>();

		// The bus stands at the stop with its door over (1.5, 0, 33) when its pivot is at (0, 0, 30).
		GameObject stop = Make("Stop", 4, 0, 30);
		BusStopPickup pickup = stop.AddComponent<BusStopPickup>();
		// The points sit at world z 26 and 34, both inside the bus box, which spans z 25 to 35
		// with the pivot at 30.
		pickup.collisionPoints = new[] { Point("StopPoint1", 0, 26, stop), Point("StopPoint2", 0, 34, stop) };
		// The kids stand at world (3.5, 0, 33) and (4.5, 0, 34), beside the door at (1.5, 0, 33).
		pickup.children = new[] { Kid("Kid1", 3.5f, 33, stop), Kid("Kid2", 4.5f, 34, stop) };
		GameObject goal = Make("Goal", 4, 0, 80);
		goal.AddComponent<BusStopGoal>().collisionPoints = new[] { Point("GoalPoint", 0, 80, goal) };
		Make("GoalArea", 5, 0, 78).AddComponent<GoalArea>();
		Box(Make("CheckPoint1", 0, 0, 50), 10, 5, 1, true).gameObject.AddComponent<CheckPoint>();

		GameObject route = Make("Route", 30, 0, 10);
		// The waypoints form a 20 by 20 square centred on Route at (30, 0, 10).
		WayPoint[] wayPoints = { Make("WP1", 20, 0, 0, route).AddComponent<WayPoint>(), Make("WP2", 40, 0, 0, route).AddComponent<WayPoint>(),
			Make("WP3", 40, 0, 20, route).AddComponent<WayPoint>(), Make("WP4", 20, 0, 20, route).AddComponent<WayPoint>() };
		// The modulo links WP4 back to WP1, closing the loop.
		for (int i = 0; i < wayPoints.Length; i++) wayPoints[i].next = wayPoints[(i + 1) % wayPoints.Length];
		AICar("AICar1", 18, -2, route);
		AICar("AICar2", 42, 22, route);

		GameObject traffic = Make("TrafficCar", -10, 0, 60);
		// The car faces +x, across the bus's path along x = 0.
		traffic.transform.forward = new Vector3(1, 0, 0);
		Box(traffic, 2, 2, 4);
		// The drag stands for the road's friction, so the car coasts to a halt once it stops driving.
		traffic.AddComponent<Rigidbody>().drag = 5;
		traffic.AddComponent<ObstacleVehicle>();
		Box(Make("TrafficTrigger", 0, 0, 55), 10, 5, 1, true).gameObject.AddComponent<StartVehiclesTrigger>().vehiclesToStart = new[] { traffic };
		Box(Make("Wall", 0, 0, 100, null, "OBSTACLE"), 20, 5, 1);
		gameManager.prefabs.fxCrash = Make("FxCrash", 0, -20, 0);
	}

	static BusStopCollisionPoint Point(string name, float x, float z, GameObject stop) {
		GameObject point = Make(name, x, 0, z, stop);
		Box(point, 1, 1, 1, true);
		return point.AddComponent<BusStopCollisionPoint>();
	}

	static SchoolKid Kid(string name, float x, float z, GameObject stop) {
		GameObject kid = Make(name, x, 0, z, stop);
		Box(kid, 0.5f, 1.5f, 0.5f);
		kid.AddComponent<Rigidbody>();
		kid.AddComponent<Animation>();
		return kid.AddComponent<SchoolKid>();
	}

	static void AICar(string name, float x, float z, GameObject route) {
		GameObject car = Make(name, x, 0, z);
		Box(car, 2, 2, 4);
		car.AddComponent<Rigidbody>();
		AIVehicle ai = car.AddComponent<AIVehicle>();
		ai.isActivated = true;
		ai.waypointContainer = route;
	}

	public static void BuildPlane(int level) {
		GameObject plane = Make("Plane", 0, 0.5f, 0);
		Box(plane, 10, 1, 8);
		plane.AddComponent<Rigidbody>().mass = 3;
		PlaneMovement movement = plane.AddComponent<PlaneMovement>();
		// Only bit 8 is set (value 256), the layer of Runway and Field.
		movement.colisionLayerMask = 1 << GroundLayer;
		movement.raisedWheelsAnim = plane.AddComponent<Animation>();
		// Indexing creates the state. With this Animation, a bare Play() plays the first state
		// created.
		movement.raisedWheelsAnim["subidaDeRuedas"].speed = 1;
		Make("Cargo", 0, 0.5f, -2, plane).AddComponent<TransportMe>();
		Common(level, plane.transform);
		// The top face is at y 0, where the bottom of the plane's box rests; the runway runs from
		// z -50 to 350.
		Box(Make("Runway", 0, -0.5f, 150, null, "OBSTACLE"), 20, 1, 400).gameObject.layer = GroundLayer;
		// The top face is at y -0.1, just under the runway.
		Box(Make("Field", 0, -0.6f, 0, null, "GROUND"), 100000, 1, 100000).gameObject.layer = GroundLayer;
	}
}
