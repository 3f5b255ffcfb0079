/// <summary>
/// Enemy kinds; O_Player sends one as the GAME_OVER payload to name the cause.
/// </summary>
public enum EnemyType
{
    ENEMY_00 = 0,
    ENEMY_01 = 1,
    ENEMY_02 = 2,
    ENEMY_03 = 3,
    ENEMY_04 = 4,
    COFFIN = 5
}
