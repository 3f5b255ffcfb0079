/*
 * Serializable badge record holding a game id with icon and store links; its fields are internal
 * to this assembly.
 */
using System;

namespace Percent.Badge
{
    [Serializable]
    public struct BadgeData
    {
        internal int gameId;
        internal string iconUrl;
        internal string storeUrl;
    }
}
