/// <summary>
/// An interface for classes that listen to multitouch events on separate fingers simultaneously.
/// </summary>
public interface FMultiTouchableInterface 
{
	/// <summary>
	/// Receives every active touch together in one array.
	/// </summary>
	void HandleMultiTouch(FTouch[] touches);
}
