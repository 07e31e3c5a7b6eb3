/// <summary>
/// Which face of a door was used; Left swings it toward angle A, Right toward angle B.
/// </summary>
public enum EDoorSide
{
    Left,
    Right
}
