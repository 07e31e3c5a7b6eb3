public enum NoteType
{
    Armory,
    Kitchen,
    DungeonCellA,
    DungeonCellB
}
