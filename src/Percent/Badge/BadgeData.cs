/*
 * Holds one badge's game id plus its icon and store URL strings.
 */
using UnityEngine;

namespace Percent.Badge
{
    public struct BadgeData
    {
        internal int gameId; //main
        internal string iconUrl;
        internal string storeUrl;
    }//Badgedata
}//namespace
