/*
 * Sends the stop's kids to the bus one after another. CallInChildren starts the first, and each
 * arrival starts the next through SchoolKidArrived. The last arrival, or a call when no kids are
 * left, raises OnAllKidsArrived.
 */
using UnityEngine;

public class BusStopPickup : BusStop {

	public override void CallInChildren ()
	{
		if(schoolKidIndex < children.Length) {
			
			children[schoolKidIndex].MoveTowardsBus();
			schoolKidIndex++;
			if(schoolKidIndex < children.Length) {
				children[schoolKidIndex-1].OnArrival += SchoolKidArrived;
			} else {
				children[schoolKidIndex-1].OnArrival += NotifyEnd;
			}
		} else {
			NotifyEnd();
		}
	}
	
	void SchoolKidArrived()
	{
		children[schoolKidIndex-1].OnArrival -= SchoolKidArrived;
		
		children[schoolKidIndex].MoveTowardsBus();
		schoolKidIndex++;
		if(schoolKidIndex < children.Length) {
			children[schoolKidIndex-1].OnArrival += SchoolKidArrived;
		} else {
			children[schoolKidIndex-1].OnArrival += NotifyEnd;
		}
	}
	
	void NotifyEnd()
	{
		CallAllKidsArrived();
	}
	
}
