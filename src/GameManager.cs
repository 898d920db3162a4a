using UnityEngine;

public class GameManager : MonoBehaviour {

	public StateManager stateManager = new StateManager();
	public GameStates gameStates = new GameStates();
	public Prefabs prefabs = new Prefabs();

	// 1-based; the plane reads its landing-gear height at currentLevelIndex-1.
	public int currentLevelIndex = 1;
	public float soundVolume = 1;

	public bool accelerating;
	// 0 drives forward, 1 reverses.
	public int currentGear;
	public float acumWheelRotation;

	void Start () {
		stateManager.PushState(gameStates.actionPhase);
	}

	void Update () {
		accelerating = Input.GetKey(KeyCode.UpArrow);
		// The wheel turns 360 degrees a second while an arrow is held.
		if(Input.GetKey(KeyCode.LeftArrow))
			acumWheelRotation -= 360 * Time.deltaTime;
		if(Input.GetKey(KeyCode.RightArrow))
			acumWheelRotation += 360 * Time.deltaTime;
	}
}
