/*
 * Formats a promotion can take, from a still image to a badge.
 */
namespace Percent
{
    public enum PromotionType
    {
        IMAGE = 0,
        SLIDE = 1,
        VIDEO = 2,
        PLAYABLE = 3,
        BADGE = 4
    }
}
