using UnityEngine;

public class EffectManager {

	/// <summary>
	/// An instance of the prefab at that point, parented to nothing.
	/// </summary>
	public static GameObject PlayUnparentedEffect(GameObject prefab, Vector3 position)
	{
		return Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;
	}
}
