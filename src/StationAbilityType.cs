/// <summary>
/// Station abilities: Unknown is the default value, and Nova is the only other.
/// </summary>
public enum StationAbilityType
{
	Unknown,
	Nova
}
