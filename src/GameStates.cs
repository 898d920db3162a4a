
/// <summary>
/// Each GameStates makes its own states, so compare only against the same instance's fields.
/// </summary>
public class GameStates {

	public GameState actionPhase = new GameState("actionPhase");
	public GameState victory = new GameState("victory");
	public GameState defeat = new GameState("defeat");
}
