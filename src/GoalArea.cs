/*
 * Counts the kids that have reached the goal, starting from zero.
 */
using UnityEngine;

public class GoalArea : MonoBehaviour {

	int passengerCount;
	
	public void IncreasePassengerCount()
	{
		passengerCount++;
	}
	
	public int GetPassengerCount()
	{
		return passengerCount;
	}
}
