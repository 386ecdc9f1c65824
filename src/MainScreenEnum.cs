/// <summary>
/// The main menu room's items and the trophies.
/// </summary>
public enum MainScreenEnum
{
	none,
	tronphy,
	PCMainScreen,
	TronphyMainScreen,
	TronphyTronphiesScreen,
	PosterMainScreen,
	bedMainScreen,
	radioMainScreen,
	cameraMainScreen
}
