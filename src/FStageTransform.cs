/// <summary>
/// A transform struct, for storing a position, rotation and scale for an object.
/// </summary>
public struct FStageTransform
{
	/// <summary>
	/// A struct, so assignment copies all three fields rather than sharing them.
	/// </summary>
	public UnityEngine.Vector3 position;
	public UnityEngine.Quaternion rotation;
	public UnityEngine.Vector3 localScale;
}
