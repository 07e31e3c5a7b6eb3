/*
 * Holds game-wide progress flags as static fields, all starting false. Any script can read or set
 * them without a reference to an instance.
 */
using UnityEngine;

public class DoorUnlocker : MonoBehaviour
{
    public static bool kingDoorIsUnlocked = false;
    public static bool treasuryIsUnlocked = false;
    public static bool cofferAIsUnlocked = false;
    public static bool winchRoomIsUnlocked = false;
    public static bool dungeonIsUnlocked = false;
    public static bool crownIsObtained = false;
    public static bool barracksIsUnlocked = false;
}
