/// <summary>
/// Kinds of player unit; Fighter is the only one.
/// </summary>
public enum FriendlyUnitType
{
	Fighter
}
