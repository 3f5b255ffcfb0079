/// <summary>
/// Ground surfaces; O_Player picks a footstep sound for each one.
/// </summary>
public enum FootType
{
    GROUND = 0,
    GRASS = 1,
    SNOW = 2,
    RAIN = 3,
    WOOD = 4
}
