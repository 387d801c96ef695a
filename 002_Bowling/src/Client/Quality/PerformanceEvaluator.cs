/*
 * Watches frame times to detect a sustained low frame rate and reports it to its quality manager.
 * Each Update blends Time.deltaTime into a smoothed frame time, waits out a start delay, then runs
 * a small state machine. A frame below the minimum FPS starts a countdown, further bad frames
 * drain it, and a good frame cancels it. When the countdown runs out, the manager is told.
 * Per-quality durations, FPS extremes and frame counts gathered along the way are sent to the
 * manager when the environment changes or the object is destroyed, if a problem was detected.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Client.Quality
{
  public class PerformanceEvaluator : MonoBehaviour, IPerformanceEvaluatorInternal
  {
    private enum State
    {
        StartDelay,
        Normal,
        PerformanceProblemsPossibility,
        PerformanceProblems
    }

    /// <summary>
    /// Reset sets minFPS to float.MaxValue and maxFPS to float.MinValue, so the first finite
    /// reading sets both.
    /// </summary>
    private float minFPS;
    private float maxFPS;
    private long completeFrames;
    private float completeTime;

    private Logger Log;
    private State _state;
    private float startDelayTimeLeft;
    private float performanceProblemsTimeLeft;
    /// <summary>
    /// Smoothed seconds per frame. It is 0 right after Reset, which makes AverageFPS infinite until
    /// Update blends in a real frame time.
    /// </summary>
    private float delta = 0;
    private bool performanceProblemsDetected;
    private IQualityManagerInternal manager;
    private PerformanceEvaluatorSettings settings;
    private string environment;
    private string environmentData;

    /// <summary>
    /// Seconds spent at each quality level, keyed by the manager's Quality at the time each frame
    /// is counted. The bad-frames dictionary only grows while a problem is suspected. Both are
    /// cleared only in Init, so they survive Reset.
    /// </summary>
    private Dictionary<LevelOfQuality, float> totalDurationPerQuality = new Dictionary<LevelOfQuality, float>();
    private Dictionary<LevelOfQuality, float> badFramesDurationPerQuality = new Dictionary<LevelOfQuality, float>();

    private State state
    {
        get { return _state; }
        set { _state = value; }
    }

    IQualityManagerInternal IPerformanceEvaluatorInternal.Manager { set { manager = value; } }

    PerformanceEvaluatorSettings IPerformanceEvaluatorInternal.Settings
    {
      set
      {
        settings = value;
        // Invalid settings (MinimumAcceptableFPS not positive) disable the component, so Unity
        // stops calling Update.
        enabled = settings.IsValid;
        Reset();
      }
    }

    string IPerformanceEvaluatorInternal.Environment
    {
      get { return environment; }
      set
      {
        // Only a real change reinitialises; assigning the same name keeps the gathered statistics.
        if (environment != value)
        {
          environment = value;
          Init();
        }
      }
    }

    string IPerformanceEvaluatorInternal.EnvironmentData { 
      get { return environmentData; } set { environmentData = value; } }

    public void Reset()
    {
      state = State.StartDelay;
      startDelayTimeLeft = settings.IsValid ? settings.StartDelayInSeconds : 0;
      delta = 0;
      completeTime = 0;
      completeFrames = 0;
      minFPS = float.MaxValue;
      maxFPS = float.MinValue;
      performanceProblemsDetected = false;
    }

    private void Init()
    {
      // Log is created only here, so console stats need Environment to have been assigned at least
      // once.
      Log = Logger.CreateLocalLogger(this, Logger.LoggingLevel.All, Logger.StackTraceLevel.All);

      // Pending stats are reported before the totals are cleared. Nothing is sent unless problems
      // were detected, so a freshly created evaluator whose Manager is still null never reaches
      // it.
      ReportPerformanceStats();
      totalDurationPerQuality.Clear();
      badFramesDurationPerQuality.Clear();
      performanceProblemsDetected = false;
      Reset();
    }

    private void Update()
    {
      // Smoothing also runs during the start delay, so delta is already warmed up when the checks
      // begin.
      CalculateMetrics();
      switch (state)
      {
        case State.StartDelay:
          ProcessStartDelay();
          break;

        case State.Normal:
        case State.PerformanceProblemsPossibility:
          CalculateMetrics();
          CheckMetrics();
          CountStats();
          break;
      }
    }

    private void ProcessStartDelay()
    {
      startDelayTimeLeft -= Time.deltaTime;
      // The check is strictly below zero, so even a zero delay lasts one frame.
      if (startDelayTimeLeft < 0)
      {
        state = State.Normal;
      }
    }

    private void CalculateMetrics()
    {
      // Example: with a coefficient of 0.1, delta 0.016 and a 0.033 s frame, delta becomes 0.016 +
      // 0.1 × 0.017 ≈ 0.0177. Mathf.Lerp clamps the coefficient to 0..1; at 1, delta equals the
      // last frame time.
      delta = Mathf.Lerp(delta, Time.deltaTime, settings.FPSLerpCoefficient);
    }

    private void CountStats()
    {
      float totalDuration = 0;
      var quality = manager.Quality;
      // TryGetValue leaves 0 for a quality not seen yet, so its first frame creates the entry.
      totalDurationPerQuality.TryGetValue(quality, out totalDuration);
      totalDuration += Time.deltaTime;
      totalDurationPerQuality[quality] = totalDuration;

      if (state == State.PerformanceProblems || state == State.PerformanceProblemsPossibility)
      {
        float badTime = 0;
        badFramesDurationPerQuality.TryGetValue(quality, out badTime);
        badTime += Time.deltaTime;
        badFramesDurationPerQuality[quality] = badTime;
      }

      float fps = AverageFPS;
      // Skips infinite or NaN readings, which occur while delta is still zero.
      if (!float.IsInfinity(fps) && !float.IsNaN(fps))
      {
        minFPS = Mathf.Min(minFPS, AverageFPS);
        maxFPS = Mathf.Max(maxFPS, AverageFPS);
      }
      completeFrames++;
      completeTime += Time.deltaTime;
    }

    private float AverageFPS { get { return 1 / delta; } }
    /// <summary>
    /// True average over all counted frames: 3000 frames in 100 s gives 30. Before any time is
    /// counted it returns 0.
    /// </summary>
    private float TrueAverageFPS { get { return completeTime > 0 ? completeFrames / completeTime : 0; } }

    private void CheckMetrics()
    {
      switch (state)
      {
        case State.Normal:
          if (AreMetricsBad())
          {
            // Each new suspicion restarts the countdown from the full configured duration.
            performanceProblemsTimeLeft = settings.MaximumPerformanceProblemsDuration;
            state = State.PerformanceProblemsPossibility;
          }
          break;

        case State.PerformanceProblemsPossibility:
          if (AreMetricsBad())
          {
            performanceProblemsTimeLeft -= Time.deltaTime;
            // Example: with a 5 s limit and 0.05 s frames, about 101 consecutive bad frames
            // trigger the report. One good frame in between sends the state back to Normal, and
            // the countdown starts over.
            if (performanceProblemsTimeLeft < 0)
            {
              state = State.PerformanceProblems;
              // The flag lets the stats report go out later. Returning to Normal means a whole new
              // bad stretch must pass before the next notification.
              performanceProblemsDetected = true;
              NotifyAboutPerformanceProblems();
              state = State.Normal;
            }
          }
          else
          {
            state = State.Normal;
          }
          break;
      }
    }

    private void NotifyAboutPerformanceProblems()
    {
      manager.PerformanceProblemsDetected(environment);
    }

    private bool AreMetricsBad()
    {
      // Example: with a minimum of 20, a smoothed delta of 0.06 s gives about 16.7 fps, which
      // counts as bad.
      return AverageFPS < settings.MinimumAcceptableFPS;
    }

    private void OnDestroy()
    {
      // Stats are reported first, then the manager drops its reference, so Manager must still be
      // set here.
      ReportPerformanceStats();
      manager.EvaluatorDestroyed();
    }

    private void ReportPerformanceStats()
    {
      if (performanceProblemsDetected)
      {
          LogStatsToConsole();
        manager.ReportPerformanceProblemsStats(environment, environmentData, badFramesDurationPerQuality, totalDurationPerQuality, minFPS, maxFPS, TrueAverageFPS);
      }
    }

    private void LogStatsToConsole()
    {
      float totalTime = 0;
      float totalBadTime = 0;
      foreach (var value in totalDurationPerQuality.Values) totalTime += value;
      foreach (var value in badFramesDurationPerQuality.Values) totalBadTime += value;
      // With no counted time, 0/0 puts NaN into the text rather than throwing.
      float percent = totalBadTime / totalTime * 100;
      var s = new StringBuilder();
      s.AppendFormat("Performance problems: Environment {0} Bad FPS Time: {1}% ({2}s/{3}s) FPS(avg={4}, min={5}, max={6})\n", environment, percent, totalBadTime, totalTime, TrueAverageFPS, minFPS, maxFPS);

      // Walks integer levels from High down to 0. Only levels with recorded bad time get a line,
      // and each of them also has a total entry, because CountStats fills both dictionaries for
      // the same quality in one call.
      for (int i =  (int)(LevelOfQuality.High); i >= 0; i--)
      {
        var level = (LevelOfQuality)i;
        float badTime = 0;
        if(badFramesDurationPerQuality.TryGetValue(level, out badTime))
        {
          float levelTime = totalDurationPerQuality[level];
          float pLevel = badTime / levelTime * 100;
          s.AppendFormat("{0}: {1}% ({2}s/{3}s)\n", level, pLevel, badTime, levelTime);
        }
      }
      Log.LogInfo(s.ToString());
    }

    bool IPerformanceEvaluatorInternal.enabled
    {
        // Forwards to the MonoBehaviour's enabled flag, which controls whether Update runs.
        set { enabled = value; }
    }
  }
}
