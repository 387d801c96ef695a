/*
 * Internal contract for a notifier that is given its manager and sends quality-level change
 * events.
 */
using UnityEngine;

namespace Client.Quality
{
    internal interface IQualityChangeNotifierInternal
    {
        IQualityManagerInternal Manager { set; }

        void SendQualityChangedEvent(LevelOfQuality loq);
    }
}
