/*
 * A named, non-generic type for a UnityEvent that carries two float values.
 */
using UnityEngine;
using UnityEngine.Events;
public class UIBarUpdate : UnityEvent<float, float>
{
}
