/// <summary>
/// Button indexes in a fixed order; Max equals the number of entries before it.
/// </summary>
public enum EBayButtonIndex
{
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
	Nova,
	Refinery,
	BeamTurret,
	Max
}
