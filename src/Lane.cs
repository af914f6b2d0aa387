/// <summary>
/// The x positions of the road's four lanes, left to right.
/// </summary>
public class Lane {
	public float Lane1, Lane2, Lane3, Lane4;
}
