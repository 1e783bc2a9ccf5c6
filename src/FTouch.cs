using UnityEngine;

/// <summary>
/// A struct, so each handler gets its own copy; changing it affects no other listener.
/// </summary>
public struct FTouch
{
	public int fingerId;				// The unique index for the touch.
	public Vector2 position;			// The position of the touch in pixel coordinates.
	public Vector2 deltaPosition;		// The position delta since last change.
	public float deltaTime;				// Amount of time that has passed since the last state change.
	public int tapCount;				// The iPhone/iPad tap count for the touch. Fixed to 1 with Android input.
	public TouchPhase phase;			// Describes so called "phase" or the state of the touch.
}
