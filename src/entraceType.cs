/// <summary>
/// The side of a room an entrance stands on. Right is 0: RandomRoom opens the left door of a room
/// spawned by a right entrance.
/// </summary>
public enum entraceType
{
	right,
	left,
	up,
	down
}
