using UnityEngine;

/// <summary>
/// One emitted sound: where it was made, how loud, what kind and by whom.
/// </summary>
public struct EmitSoundEvent
{
    public Vector3 position;
    public float loudness;
    public EmittedSoundType type;
    public GameObject instigator;
}
