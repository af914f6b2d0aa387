/// <summary>
/// The three sceneries a ride can take place in.
/// </summary>
public enum Enviornment {
	SubUrban,
	Desert,
	Snow
}
