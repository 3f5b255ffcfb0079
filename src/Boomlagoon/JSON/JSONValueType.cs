/*
 * Kinds of JSON value, string through null, numbered 0 to 5.
 */
namespace Boomlagoon.JSON
{
  public enum JSONValueType
  {
    String = 0,
    Number = 1,
    Object = 2,
    Array = 3,
    Boolean = 4,
    Null = 5,
  }
}
