/*
 * Two layout modes, vertical and horizontal, numbered 0 and 1.
 */
namespace Percent
{
    public enum Mode
    {
        VERTICAL = 0,
        HORIZONTAL = 1,
    }
}
