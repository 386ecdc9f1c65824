/// <summary>
/// The effect a story gives when it is triggered.
/// </summary>
public enum EnumStoryTriggers
{
	rasta,
	gamble,
	hunterWoman,
	becameMonster
}
