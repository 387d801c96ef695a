/*
 * Relays quality-level changes from the manager to subscribers of OnQualityChanged; the manager
 * sets itself as Manager on subscribe and is told to drop this notifier when it is destroyed.
 */
using UnityEngine;

namespace Client.Quality
{
  public sealed class QualityChangeNotifier : MonoBehaviour, IQualityChangeNotifierInternal
  {
    public delegate void QualityChangedEventHandler(LevelOfQuality newLevel);

    private IQualityManagerInternal manager;

    public event QualityChangedEventHandler OnQualityChanged;

    void IQualityChangeNotifierInternal.SendQualityChangedEvent(LevelOfQuality loq)
    {
      if (OnQualityChanged != null)
      {
        OnQualityChanged(loq);
      }
    }

    IQualityManagerInternal IQualityChangeNotifierInternal.Manager
    {
      set { manager = value; }
    }

    void OnDestroy()
    {
      // Unsubscribes from the manager; Manager must have been set via CreateNotifier.
      manager.NotifierDestroyed(this);
    }
  }
}
