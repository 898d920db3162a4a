using UnityEngine;

public delegate void GearShiftEvent();

public class ButtonShiftBox : MonoBehaviour {

	public GearShiftEvent OnGearShift;

	/// <summary>
	/// Toggles the game manager's gear between forward (0) and reverse (1).
	/// </summary>
	void OnMouseDown()
	{
		GameManager gameManager = Singleton<GameManager>.Instance;
		gameManager.currentGear = 1 - gameManager.currentGear;
		if(OnGearShift != null)
			OnGearShift();
	}
}
