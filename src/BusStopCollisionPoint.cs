/*
 * Sets isVehicleOver while a collider tagged VEHICLE_COLLIDER is inside this trigger, and clears
 * it on exit.
 */
using UnityEngine;

public class BusStopCollisionPoint : MonoBehaviour {

	public bool isVehicleOver;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "VEHICLE_COLLIDER")
		{
			isVehicleOver =	true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "VEHICLE_COLLIDER")
		{
			isVehicleOver = false;
		}
	}
	
}
