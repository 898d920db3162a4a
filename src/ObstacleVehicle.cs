/*
 * Once activated, moves forward at 1.5 units per second until any collision stops it.
 */
using UnityEngine;

public class ObstacleVehicle : MonoBehaviour {
	
    
	public bool isActivated;
	void FixedUpdate () {
		if(isActivated)
		{
			
			rigidbody.velocity = transform.forward * 1.5f;
		}
	}
	
	void OnCollisionEnter()
	{
		isActivated = false;
	}

}
