/*
 * Holds a car reference and braking and engine power values; both trigger handlers are empty.
 */
using UnityEngine;

public class BrakeZone : MonoBehaviour {
	public GameObject AICar;
	public float brakingPower = 20;
	public float enginePower = 20;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider other)
	{
	}
	
	void OnTriggerExit(Collider other)
	{
	}
}
