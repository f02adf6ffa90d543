/*
 * Base controller whose Kill destroys the whole game object; subclasses may override it.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour
{
	public virtual void Kill()
	{
		Destroy( gameObject );
	}
}
