/// <summary>
/// A Points that also stores a last player id, 0 until set.
/// </summary>
public class NetworkPoints : Points {
	public int LastPlayerID;
}
