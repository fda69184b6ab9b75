/*
 * Data for one cross-promotion entry, plus enums for layout mode and promotion kind.
 */
using System;
using UnityEngine;

namespace Percent
{
    public struct CrossPromotionData
    {
        internal int gameId;
        internal PromotionType type;
        /// <summary>
        /// An array, so one promotion can carry several resource URLs.
        /// </summary>
        internal string[] resourceUrl;
        internal string storeUrl;
        internal int rId;
    }//CrossPromotionData

    /// <summary>
    /// Explicit values keep these numbers stable if members are reordered.
    /// </summary>
    public enum Mode
    {
        VERTICAL = 0,
        HORIZONTAL = 1,
              
    }

    /// <summary>
    /// The Promotion Type.
    /// </summary>
    public enum PromotionType
    {
        IMAGE = 0,
        SLIDE = 1,
        VIDEO = 2,
        PLAYABLE = 3,
        BADGE = 4,
    }

}//namespace Percent
