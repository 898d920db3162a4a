using UnityEngine;

public delegate void BusStopEvent();

public class BusStop : MonoBehaviour {

	public SchoolKid[] children;
	public BusStopCollisionPoint[] collisionPoints;

	public bool canOpenDoor;
	
	protected int schoolKidIndex;
	
	public BusStopEvent OnAllKidsArrived;
	void Update()
	{
		// The door may open only while every point reports the vehicle over it. With no points,
		// it stays true.
		bool vehicleOverAllPoints = true;
		foreach(BusStopCollisionPoint point in collisionPoints)
		{
			if(!point.isVehicleOver)
				vehicleOverAllPoints = false;
		}
		if(vehicleOverAllPoints == true)
			canOpenDoor = true;
		else
			canOpenDoor = false;
	}
	/// <summary>
	/// Subclasses decide how children move; the base does nothing.
	/// </summary>
	public virtual void CallInChildren()
	{
		
	}

	protected void CallAllKidsArrived()
	{
		if(OnAllKidsArrived != null)
			OnAllKidsArrived();
	}
}
