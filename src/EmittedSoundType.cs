public enum EmittedSoundType
{
    Footstep
}
