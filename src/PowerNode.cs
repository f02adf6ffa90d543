using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point of the power network. Two nodes link when their x/y distance is within the larger of their link ranges.
/// </summary>
public class PowerNode : MonoBehaviour
{
	public float m_LinkRange = 20.0f;

	protected static List<PowerNode> m_Nodes = new List<PowerNode>();

	void OnEnable() { m_Nodes.Add( this ); }
	void OnDisable() { m_Nodes.Remove( this ); }

	/// <summary>
	/// Breadth-first from this node: the generator with power left on the fewest hops away, the closest one on a tie; null when none is reached.
	/// </summary>
	public PowerGenerator PathFindToGenerator()
	{
		List<PowerNode> visited = new List<PowerNode> { this };
		List<PowerNode> layer = new List<PowerNode> { this };

		while( layer.Count > 0 )
		{
			PowerGenerator closestGen = null;
			float closestDist = 0.0f;
			foreach( PowerNode node in layer )
			{
				PowerGenerator gen = node.GetComponent<PowerGenerator>();
				float dist = Utils.GetXYDistSquared( transform.position, node.transform.position );
				if( gen && gen.GetPower() > 0.0f && ( closestGen == null || dist < closestDist ) )
				{
					closestGen = gen;
					closestDist = dist;
				}
			}
			if( closestGen )
			{
				return closestGen;
			}

			List<PowerNode> nextLayer = new List<PowerNode>();
			foreach( PowerNode node in layer )
			{
				foreach( PowerNode other in m_Nodes )
				{
					float range = Mathf.Max( node.m_LinkRange, other.m_LinkRange );
					if( !visited.Contains( other ) && Utils.GetXYDistSquared( node.transform.position, other.transform.position ) <= range * range )
					{
						visited.Add( other );
						nextLayer.Add( other );
					}
				}
			}
			layer = nextLayer;
		}
		return null;
	}
}
