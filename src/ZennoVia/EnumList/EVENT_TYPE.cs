namespace ZennoVia.EnumList
{
  /// <summary>
  /// Events posted through M_EventManager; the comment on each names what its param carries.
  /// </summary>
  public enum EVENT_TYPE
  {
    GAME_OVER, // EnemyType that ended the game
    GAME_CLEAR, // the O_MusicBox reached
    SWITCH_LIGHT, // bool, light on
    CHANGE_RARE_BACK, // bool, rare background on
    CHANGE_FOOT, // FootType
    PLAYER_MOVE, // Vector3 direction
    POINT_UP,
    CREATE_ENEMY, // the O_Map whose zones are ready
    APPEAR_CLOWN_SUB, // bool, entered or left
    APPEAR_CHILD_SUB,
  }
}
