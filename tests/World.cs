using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared world, with the speaker's lines caught.
/// </summary>
public abstract class World {
	readonly StringWriter speaker = new StringWriter();

	protected World() {
		EngineHost.Clear();
		Console.SetOut(speaker);
	}

	protected string Heard => speaker.ToString();
	protected static GameManager Game => Singleton<GameManager>.Instance;
	protected static GameState State => Game.stateManager.GetCurrentState();
	protected static GameObject Find(string name) => EngineHost.Find(name);
	protected static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
	protected static void Touch(string name, string other) => Find(name).SendMessage("OnTriggerEnter", Find(other).collider);
	protected static void Hit(string name, string other, string message = "OnCollisionEnter") =>
		Find(name).SendMessage(message, new Collision(Find(other), Find(other).transform.position));
	protected static void Click(string name) => Find(name).SendMessage("OnMouseDown", null);

	protected static void Hold(KeyCode key, float seconds) {
		EngineHost.SetKey(key, true);
		EngineHost.Run(seconds);
		EngineHost.SetKey(key, false);
	}
}
