using System.Collections.Generic;

public class StateManager {

	Stack<GameState> states = new Stack<GameState>();

	public void PushState(GameState state)
	{
		states.Push(state);
	}

	/// <summary>
	/// The last state pushed; null before the first.
	/// </summary>
	public GameState GetCurrentState()
	{
		if(states.Count > 0)
			return states.Peek();
		return null;
	}
}
