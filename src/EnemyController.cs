/// <summary>
/// An object controller that reports the enemy type set on it.
/// </summary>
public class EnemyController : ObjectController
{
	public EnemyType m_EnemyType;

	public EnemyType GetEnemyType() { return m_EnemyType; }
}
