/// <summary>
/// A PointsOnCollision that also stores a last player id, 0 until set.
/// </summary>
public class NetworkPointsOnCollision : PointsOnCollision {
	public int LastPlayerID;
}
