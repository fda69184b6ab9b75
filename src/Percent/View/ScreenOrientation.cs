using UnityEngine;
namespace Percent.View
{
    /// <summary>
    /// The screen orientation
    /// </summary>
    internal enum ScreenOrientation
    {
        /// <summary>
        /// Same numbering as Percent.Mode, so casting between them keeps the meaning.
        /// </summary>
        VERTICAL = 0,
        HORIZONTAL = 1,
    }
}
