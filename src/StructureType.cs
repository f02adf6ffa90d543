/// <summary>
/// Kinds of structure, with Unknown as the default; the names build text keys such as
/// StructureName_Miner.
/// </summary>
public enum StructureType
{
	Unknown,
	SpaceStation,
	Miner,
	LaserTurret,
	MissileTurret,
	InterceptorTurret,
	PowerGenerator,
	RepairStation,
	Shipyard,
	Radar,
	RailgunTurret,
	Refinery,
	BeamTurret,
	X_StationAbility
}
