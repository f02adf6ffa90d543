/// <summary>
/// Two upgrade panel indexes; Max equals their count.
/// </summary>
public enum EBayPersistentUpgradePanelIndex
{
	Upgrade0,
	Upgrade1,
	Max
}
