/// <summary>
/// An interface for classes that listen to touch events. Mouse clicks will also send events via the most recent click.
/// </summary>
public interface FSingleTouchableInterface
{
	/// <summary>
	/// Began alone returns a bool to its caller; the later phases return nothing.
	/// </summary>
	bool HandleSingleTouchBegan( FTouch touch );
	void HandleSingleTouchMoved( FTouch touch );
	void HandleSingleTouchEnded( FTouch touch );
	void HandleSingleTouchCanceled( FTouch touch ); // cancel occurs when a mobile OS interrupts the device's touches (i.e. by a phone call), and so is often implemented in HandleSingleTouchEnded
	
	int touchPriority { get; } // higher priorities get their touch events first. 0 is default priority. everything else happens above.
}
