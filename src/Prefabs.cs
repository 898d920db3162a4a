using UnityEngine;

/// <summary>
/// Objects copied at run time; fxCrash is copied at each crash.
/// </summary>
public class Prefabs {

	public GameObject fxCrash;
}
