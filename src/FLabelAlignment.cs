/// <summary>
/// Chooses how label text lines up: centred, left, right or custom.
/// </summary>
public enum FLabelAlignment {
  Center,
  Left,
  Right,
  Custom
}
