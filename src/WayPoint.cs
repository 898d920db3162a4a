using UnityEngine;

public class WayPoint : MonoBehaviour {

	/// <summary>
	/// The following waypoint; the last one points back at the first for a loop.
	/// </summary>
	public WayPoint next;
}
