public enum PuzzleType
{
    ChessMurder
}
