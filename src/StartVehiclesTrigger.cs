/*
 * A VEHICLE_COLLIDER-tagged entrant activates every listed vehicle; each entry needs an
 * ObstacleVehicle component.
 */
using UnityEngine;

public class StartVehiclesTrigger : MonoBehaviour {
	
	public GameObject[] vehiclesToStart;
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "VEHICLE_COLLIDER")
		{
			foreach(GameObject vehicle in vehiclesToStart)
			{
				vehicle.GetComponent<ObstacleVehicle>().isActivated = true;
			}
		}
	}
	
}
