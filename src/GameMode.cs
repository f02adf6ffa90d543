/// <summary>
/// Play modes; LevelDefinitionManager handles Campaign separately, while Endless and Protect share
/// the endless maps.
/// </summary>
public enum GameMode
{
	Campaign,
	Endless,
	Protect
}
