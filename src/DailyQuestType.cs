/// <summary>
/// Kinds of daily quest; the GlobalDefines target and reward tables follow this order.
/// </summary>
public enum DailyQuestType
{
	None,
	BuildFighters,
	DestroyFighters,
	DestroyBombers,
	DestroyCloakers,
	DestroyFrigates,
	CompleteLevels,
	SurviveEndlessWaves,
	PlaceStructures,
	PlaceTurrets,
	UseNova,
	MineCrystals,
	RepairStructures,
	SellStructures
}
