/// <summary>
/// The castle's locked doors, one key each, named after DoorUnlocker's flags.
/// </summary>
public enum EKeyType
{
    KingDoor,
    Treasury,
    CofferA,
    WinchRoom,
    Dungeon,
    Barracks
}
