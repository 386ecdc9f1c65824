/// <summary>
/// What an ItemCollide does beyond being a weapon or a piece of furniture; a plain one is none.
/// </summary>
public enum EnumSpecialItens
{
	none,
	tronphy,
	furnKey,
	needKey,
	key,
	medkit,
	bandage,
	lighter
}
