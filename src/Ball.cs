/*
 * Empty MonoBehaviour with no fields, state or behaviour of its own.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

}
