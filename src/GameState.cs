
/// <summary>
/// States are compared by reference; the name only shows in output.
/// </summary>
public class GameState {

	public string name;

	public GameState(string name)
	{
		this.name = name;
	}
}
