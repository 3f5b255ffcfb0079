/*
 * Game manager states for title, stage and store, implicitly numbered from zero.
 */
namespace ZennoVia.EnumList
{
  public enum STATE_TYPE
  {
    GAMEMANAGER_TITLE,
    GAMEMANAGER_STAGE,
    GAMEMANAGER_STORE,
  }
}
