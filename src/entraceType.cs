/// <summary>
/// The side of a room an entrance stands on. RandomRoom opens the left door of a room spawned by a
/// right entrance.
/// </summary>
public enum entraceType
{
	right,
	left,
	up,
	down
}
