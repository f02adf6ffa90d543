/*
 * Declares an empty MonoBehaviour, so a Refinery component adds no data or behaviour to its
 * object.
 */
using UnityEngine;

public class Refinery : MonoBehaviour
{
}
