/*
 * Checks that setting QualityManager.Quality stores the level in PlayerPrefs under
 * "defaultOverall" and raises OnQualityChanged on a notifier the manager created. It is not raised
 * when the level does not change, or once the notifier's object has been destroyed. It also checks
 * LowerLevelOfQuality: High gives Medium, and Ultra gives Low.
 */
using Client.Quality;
using UnityEngine;
using Xunit;

public class QualityTests : GameTest
{
    [Fact]
    public void ChosenQualityIsStoredAndSentToLiveNotifiersOnly()
    {
        // What DebugQualitySelector's buttons do: set the overall level on the shared manager.
        QualityManager manager = QualityManagerSource.Instance;
        // The manager is a shared instance, so Reset clears any level and notifiers left by
        // earlier tests.
        manager.Reset();
        QualityChangeNotifier notifier = manager.CreateNotifier();
        LevelOfQuality? received = null;
        notifier.OnQualityChanged += level => received = level;

        manager.Quality = LevelOfQuality.Low;
        Assert.Equal(LevelOfQuality.Low, received);
        Assert.Equal((int)LevelOfQuality.Low, PlayerPrefs.GetInt("defaultOverall"));

        received = null;
        manager.Quality = LevelOfQuality.Low;
        Assert.Null(received);

        Object.Destroy(notifier.gameObject);
        // Object.Destroy takes effect at the end of the frame, so one frame must run before the
        // next change.
        PlayerHost.Frame();
        manager.Quality = LevelOfQuality.High;
        Assert.Null(received);

        Assert.Equal(LevelOfQuality.Medium, QualityManager.LowerLevelOfQuality(LevelOfQuality.High));
        Assert.Equal(LevelOfQuality.Low, QualityManager.LowerLevelOfQuality(LevelOfQuality.Ultra));
    }
}
