/*
 * A static broadcast hub. Emit packs position, loudness, type and an optional instigator into an
 * EmitSoundEvent and invokes every subscriber at once; with no subscribers it does nothing.
 */
using UnityEngine;
using System;

public static class EmittableSoundSystem
{
    public static event Action<EmitSoundEvent> OnSoundEmitted;

    public static void Emit(Vector3 pos, float loudness, EmittedSoundType type, GameObject instigator = null)
    {
        OnSoundEmitted?.Invoke(new EmitSoundEvent
        {
            position = pos,
            loudness = loudness,
            type = type,
            instigator = instigator
        });
    }
}
