/// <summary>
/// For making your own renderers. If this is done, you are on your own for getting that renderer to actually be rendered.
/// </summary>
public interface FRenderableLayerInterface
{
	/// <summary>
	/// Update the object
	/// </summary>
	/// <param name='depth'>
	/// For now, this should always be -1. This only exists for a future renderer and will be removed in a later version.
	/// </param>
	void Update(int depth);
}
