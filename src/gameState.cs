// the menus and scenes that MMEngine.OpenMenu switches between
public enum gameState
{
	MainMenu,
	Options,
	Overmap,
	Scene,
	LoadSlots,
	NewGame,
	BookMark,
	Credits
}
