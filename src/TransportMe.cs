/*
 * On first touching a GROUND-tagged object, pushes the defeat state half a second later. The flag
 * stops repeated contacts from starting more coroutines.
 */
using UnityEngine;
using System.Collections;

public class TransportMe : MonoBehaviour {

	bool defeatCoroutineStarted;
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "GROUND" && !defeatCoroutineStarted) {
			StartCoroutine(DefeatCoroutine());
			defeatCoroutineStarted = true;
		}
	}
	
	IEnumerator DefeatCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		
		Singleton<GameManager>.Instance.stateManager.PushState(
			Singleton<GameManager>.Instance.gameStates.defeat
		);
	}
}
