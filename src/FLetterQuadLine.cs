/// <summary>
/// Holds one laid-out line of letters: its bounds, count and quads.
/// </summary>
public struct FLetterQuadLine {
  public UnityEngine.Rect bounds;
  public int letterCount;
  public FLetterQuad[] quads;
}
