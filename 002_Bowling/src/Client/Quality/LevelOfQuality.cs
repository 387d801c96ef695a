/*
 * Quality levels in ascending order, numbered implicitly from Low at 0 to Ultra at 3.
 */
using UnityEngine;

namespace Client.Quality
{
    public enum LevelOfQuality
    {
        Low, Medium, High, Ultra
    }
}
