/// <summary>
/// Tuning of the music box guide read by O_Player; volumes run 0 to 1.
/// </summary>
public static class SettingVar {
    // Facing within this many degrees of the music box counts as walking toward it.
    public const float distMusicBoxBigAngle = 45f;
    // Inside this distance, in world units, facing no longer matters.
    public const float musicBoxDist = 3f;
    public const float musicBoxDistBigVolume = 0.6f;
    public const float musicBoxDistSmallVolume = 0.2f;
    public const float musicBoxNearVolume = 1f;
}
