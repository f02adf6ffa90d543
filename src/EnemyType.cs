/// <summary>
/// Enemy kinds; NONE is 0, so enemy-indexed tables keep an unused first entry.
/// </summary>
public enum EnemyType
{
	NONE,
	Fighter,
	Bomber,
	Cloaker,
	Frigate
}
