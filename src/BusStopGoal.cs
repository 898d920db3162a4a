/*
 * Unloads the player vehicle's passengers one at a time at the goal stop. CallInChildren takes a
 * passenger, places it at the vehicle's exit door just above its own height, reactivates it and
 * sends it walking to the exit. The passenger count, checked again after the kid is taken, decides
 * the next step. While passengers remain, the kid's OnHalfWay starts the next one through
 * SchoolKidHalfWay. The last kid's OnArrival pushes the victory state. Start must find the
 * PlayerVehicle before CallInChildren runs.
 */
using UnityEngine;

public class BusStopGoal : BusStop {

	PlayerVehicle playerVehicle;
	
	void Start () {
		playerVehicle = FindObjectOfType(typeof(PlayerVehicle)) as PlayerVehicle;
	}

	public override void CallInChildren ()
	{
		if(playerVehicle.GetPassengerCount() > 0)
		{
			GameObject go = playerVehicle.GetPassenger();
			
			Vector3 pos = playerVehicle.DoorHolderExit.transform.position;
			pos.y = go.transform.position.y + 0.1f;
			go.transform.position = pos;
			
			go.SetActiveRecursively(true);
			SchoolKid sk = go.GetComponent<SchoolKid>();

			sk.MoveTowardsExit();

			if(playerVehicle.GetPassengerCount() > 0)
			{
				sk.OnHalfWay += SchoolKidHalfWay;
			}else
			{
				sk.OnArrival += SetVictory;
			}
		}
	}
	
	void SchoolKidHalfWay ()
	{
		GameObject go = playerVehicle.GetPassenger();
		
		Vector3 pos = playerVehicle.DoorHolderExit.transform.position;
		pos.y = go.transform.position.y;
		go.transform.position = pos;
		
		go.SetActiveRecursively(true);
		SchoolKid sk = go.GetComponent<SchoolKid>();

		sk.MoveTowardsExit();
		
		if(playerVehicle.GetPassengerCount() > 0)
		{
			sk.OnHalfWay += SchoolKidHalfWay;
		}else
		{
			sk.OnArrival += SetVictory;
		}
	}
	
	void SetVictory()
	{
		Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
	}
}
