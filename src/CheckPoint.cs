/*
 * A VEHICLE-tagged entrant has a checkpoint counted, a sound plays and the checkpoint destroys
 * itself.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "VEHICLE")
		{
			other.gameObject.GetComponent<Vehicle>().PassCheckPoint();
			SoundManager.Instance.PlaySound("sfx_checkpoint");
			Destroy(gameObject);
		}
	}
}
