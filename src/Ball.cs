/*
 * Empty MonoBehaviour listed under the demo component menu; it adds no behaviour.
 */
using UnityEngine;

[AddComponentMenu("Hedgehog Team/Demo/Ball")]
public class Ball : MonoBehaviour
{
}
