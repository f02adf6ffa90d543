using UnityEngine;

/// <summary>
/// Moves its object toward the target object in x/y at m_Speed units per second; z is left alone.
/// </summary>
public class MovementController : MonoBehaviour
{
	public float		m_Speed		= 5.0f;

	protected GameObject m_Target;

	void Update()
	{
		if( m_Target )
		{
			Vector3 pos		= transform.position;
			Vector3 toTarget = m_Target.transform.position - pos;
			toTarget.z = 0.0f;

			float step = m_Speed * Time.deltaTime;
			if( toTarget.magnitude > step )
			{
				toTarget = toTarget.normalized * step;
			}
			transform.position = pos + toTarget;
		}
	}

	public void SetTargetObject( GameObject target ) { m_Target = target; }
}
