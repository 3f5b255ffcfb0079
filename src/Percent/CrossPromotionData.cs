/*
 * Serializable cross-promotion entry holding a game id, a promotion kind, resource links, a store
 * link and rId; its fields are internal.
 */
using System;

namespace Percent
{
    [Serializable]
    public struct CrossPromotionData
    {
        internal int gameId;
        internal PromotionType type;
        internal string[] resourceUrl;
        internal string storeUrl;
        internal int rId;
    }
}
