using UnityEngine;

public class Singleton<T> where T : Object {

	static T instance;

	/// <summary>
	/// The one T in the scene, found on first use and kept until it is destroyed.
	/// </summary>
	public static T Instance {
		get {
			if(instance == null)
				instance = Object.FindObjectOfType(typeof(T)) as T;
			return instance;
		}
	}
}
