/*
 * Walks a kid toward the player vehicle's entrance door or toward the goal area. MoveTowardsBus or
 * MoveTowardsExit starts the walk: each makes the collider a trigger and plays the walk animation.
 * FixedUpdate aims the velocity straight at the target every step at speed 1. Within 0.33 units of
 * the door, the kid becomes a passenger, OnArrival fires and the object is deactivated. At the
 * goal, the goal count rises instead.
 */
using UnityEngine;

public delegate void SchoolKidArrivesEvent();
public class SchoolKid : MonoBehaviour {

	Vector3 moveDir;
	
	float speed = 1;
	PlayerVehicle playerVehicle;
	GoalArea goalArea;
	
	public SchoolKidArrivesEvent OnArrival;
	public SchoolKidArrivesEvent OnHalfWay;
	
	bool moveTowardsBus;
	bool moveTowardsExit;
	
	Vector3 startMovementPos;
	
	
	bool notifyHalfWay;
	
	Animation myAnim;
	
	// Use this for initialization
	void Start () {
		playerVehicle = FindObjectOfType(typeof(PlayerVehicle)) as PlayerVehicle;
		goalArea = FindObjectOfType(typeof(GoalArea)) as GoalArea;
		myAnim = GetComponent<Animation>();
	}
	
	void FixedUpdate () {
		if(moveTowardsBus)
		{
			moveDir = playerVehicle.DoorHolderEntrance.transform.position - transform.position;
			rigidbody.velocity = moveDir.normalized * speed;
			// The forward axis is set opposite to the walking direction.
			transform.forward = - moveDir;
			
			if(Vector3.Distance(playerVehicle.DoorHolderEntrance.transform.position,transform.position) < 0.33f)
			{
				moveTowardsBus = false;
				playerVehicle.AddPassenger(gameObject);
				if(OnArrival != null) OnArrival();
				myAnim.Play("idle");
				gameObject.SetActiveRecursively(false);
			}
		}
		if(moveTowardsExit)
		{
			moveDir = goalArea.gameObject.transform.position - transform.position;
			rigidbody.velocity = moveDir.normalized * speed;
			transform.forward = - moveDir;
			
			
			// OnHalfWay fires once per exit walk, when the remaining distance drops below half the
			// distance from the walk's start. Starting 6 units away, it fires inside 3.
			if(notifyHalfWay && Vector3.Distance(goalArea.gameObject.transform.position, transform.position) < Vector3.Distance(goalArea.gameObject.transform.position, startMovementPos) * 0.5f)
			{
				if(OnHalfWay != null) OnHalfWay();
				notifyHalfWay = false;
			}
			
			if(Vector3.Distance(goalArea.gameObject.transform.position, transform.position) < 0.33f)
			{
				moveTowardsExit = false;
				goalArea.IncreasePassengerCount();
				if(OnArrival != null) OnArrival();
				myAnim.Play("idle");
				gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public void MoveTowardsExit()
	{
		moveTowardsExit = true;
		this.gameObject.collider.isTrigger = true;
		myAnim.Play("walk");
		
		startMovementPos = this.transform.position;
		notifyHalfWay = true;
	}
	public void MoveTowardsBus()
	{
		moveTowardsBus = true;
		this.gameObject.collider.isTrigger = true;
		myAnim.Play("walk");
	}
}
