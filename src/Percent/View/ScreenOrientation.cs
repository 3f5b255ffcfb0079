/*
 * Serializable int-backed orientation, vertical or horizontal, internal to its assembly by
 * default.
 */
using System;

namespace Percent.View
{
    [Serializable]
    enum ScreenOrientation : int
    {
        VERTICAL = 0,
        HORIZONTAL = 1
    }
}
