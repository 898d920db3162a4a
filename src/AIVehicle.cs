/*
 * Drives a vehicle around a loop of waypoints using physics. Awake caches a collider (its own, or
 * else the first BoxCollider among its children). Start makes each AIVehicle ignore collisions
 * with every other one and builds the route. FixedUpdate steers toward the current waypoint every
 * physics step but moves the body only while isActivated is set. The route starts at the waypoint
 * nearest the vehicle and follows each WayPoint's next link until the link is null or returns to
 * the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIVehicle : MonoBehaviour {
	
	public float speedModifier = 5;
	public bool isActivated;
	/// <summary>
	/// Filled in Awake so that other vehicles' Start calls can already read it through
	/// GetMyCollider.
	/// </summary>
	Collider myCollider;

	public GameObject waypointContainer;
	List<Transform> waypoints;
	int currentWaypoint;
	
	float inputSteer,inputTorque;
	
	void Awake ()
	{
		if(gameObject.collider != null)
			myCollider = gameObject.collider;
		else
			myCollider = gameObject.GetComponentInChildren<BoxCollider>();
	}
	
	// Use this for initialization
	void Start () {
		AIVehicle[] aivs = FindObjectsOfType(typeof(AIVehicle)) as AIVehicle[];
		foreach(AIVehicle aiv in aivs)
		{
			if(aiv != this)
				Physics.IgnoreCollision(GetMyCollider(),aiv.GetMyCollider());
		}
		GetWaypoints();
	}
	
	void GetWaypoints ()
	{
		Transform[] wayPts = waypointContainer.GetComponentsInChildren<Transform>();
		waypoints = new List<Transform>();

		int nearestIndex = 0;
		float lastDistance = float.MaxValue;
		for(int i = 0; i < wayPts.Length; i++)
		{
			// GetComponentsInChildren also returns the container's own transform, so it is skipped
			// in the nearest-point search.
			if(wayPts[i] != waypointContainer.transform)
				{			
					if(Vector3.Distance(wayPts[i].position, transform.position) < lastDistance)
					{
						nearestIndex = i;
						lastDistance = Vector3.Distance(wayPts[i].position, transform.position);
					}
				}
		}
		WayPoint wp = wayPts[nearestIndex].gameObject.GetComponent<WayPoint>();
		WayPoint first = wp;
		do
		{
			waypoints.Add(wp.transform);
			wp = wp.next;
		}while (wp != null && wp != first);

	}
	
	
	void FixedUpdate () {
		
		NavigateTowardsWaypoint();
		if(isActivated)
		{ 
			rigidbody.velocity = transform.forward * inputTorque * speedModifier;
			transform.RotateAround(transform.up,inputSteer);
		}
	}
	
	void NavigateTowardsWaypoint()
	{	
		Vector3 steeringVector = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x,transform.position.y,waypoints[currentWaypoint].position.z));
		// Steer is the sideways share of the direction times 0.1, so it stays within ±0.1. Torque
		// is highest with the target straight ahead: z share 1, steer 0, torque 1. With the target
		// behind, torque is negative, so the car backs towards it while it turns.
		inputSteer = steeringVector.x/steeringVector.magnitude *0.1f;
		inputTorque = steeringVector.z/steeringVector.magnitude - Mathf.Abs(inputSteer);

		// Within 4 units of the flattened target the next waypoint is taken, wrapping to 0 after
		// the last.
		if(steeringVector.magnitude < 4) 
		{
			currentWaypoint ++;
			if(currentWaypoint >= waypoints.Count)
				currentWaypoint = 0;
		}
	}

	void OnCollisionEnter(Collision collision)
	{		
	}
	
	public Collider GetMyCollider()
	{
		return myCollider;
	}
}
