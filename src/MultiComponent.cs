using UnityEngine;

/// <summary>
/// A component an object may hold several of, told apart by group (Utils.COMPONENT_GROUP).
/// </summary>
public class MultiComponent : MonoBehaviour
{
	public int m_GroupID;
}
