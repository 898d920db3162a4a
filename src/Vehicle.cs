/*
 * Counts checkpoints passed and handles obstacle crashes. Each obstacle contact plays a crash
 * sound and an effect at the first contact point. Only the first contact also pushes the defeat
 * state 0.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class Vehicle : MonoBehaviour {
	
	public GameObject cameraTarget;
	
	public Transform cameraTransform1;
	public Transform cameraTransform2;
	
	private float speed;
	private int checkPointCount;
	private bool crashCoroutineStarted;
	
	void OnCollisionEnter (Collision collision) {
		if(collision.gameObject.tag == "OBSTACLE") {
			SoundManager.Instance.PlaySound("sfx_crash", gameObject);
			EffectManager.PlayUnparentedEffect(Singleton<GameManager>.Instance.prefabs.fxCrash, collision.contacts[0].point);
			
			// The flag keeps repeated contacts from pushing defeat twice.
			if(!crashCoroutineStarted) {
				StartCoroutine(CrashCoroutine());
				crashCoroutineStarted = true;
			}
		}
	}
	
	IEnumerator CrashCoroutine() {
		yield return new WaitForSeconds(0.5f);
		
		Singleton<GameManager>.Instance.stateManager.PushState(
			Singleton<GameManager>.Instance.gameStates.defeat
		);
	}

	
	/// <summary>
	/// Called by CheckPoint when this vehicle enters one.
	/// </summary>
	public void PassCheckPoint() {
		checkPointCount++;
	}
	
	public int GetCheckPointCount() {
		return checkPointCount;
	}
}
