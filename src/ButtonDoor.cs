using UnityEngine;

public class ButtonDoor : MonoBehaviour {

	bool isActivated;
	BusStop openStop;
	PlayerVehicle playerVehicle;

	void Start () {
		playerVehicle = FindObjectOfType(typeof(PlayerVehicle)) as PlayerVehicle;
	}

	/// <summary>
	/// Opens only at a stop that reports canOpenDoor: the bus is held and the stop calls its
	/// children in. The stop's OnAllKidsArrived, or a second click, closes it.
	/// </summary>
	void OnMouseDown()
	{
		if(isActivated)
		{
			CloseDoor();
			return;
		}
		BusStop[] stops = FindObjectsOfType(typeof(BusStop)) as BusStop[];
		foreach(BusStop stop in stops)
		{
			if(stop.canOpenDoor)
			{
				isActivated = true;
				openStop = stop;
				playerVehicle.FullStop();
				stop.OnAllKidsArrived += CloseDoor;
				stop.CallInChildren();
				return;
			}
		}
	}

	void CloseDoor()
	{
		isActivated = false;
		openStop.OnAllKidsArrived -= CloseDoor;
		playerVehicle.ReleaseBrake();
	}

	public bool IsActivated()
	{
		return isActivated;
	}
}
