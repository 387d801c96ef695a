/*
 * Internal manager contract through which notifiers and evaluators report their own destruction
 * and any performance findings, and read the current quality. The statistics report takes bad and
 * total durations in two dictionaries keyed by LevelOfQuality, plus the minimum, maximum and
 * average FPS.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.Quality
{
    internal interface IQualityManagerInternal
    {
        void NotifierDestroyed(IQualityChangeNotifierInternal notifier);
        void EvaluatorDestroyed();

        void ReportPerformanceProblemsStats(string environment, string additionalData, Dictionary<LevelOfQuality, float> badDurationPerQualityLevel, Dictionary<LevelOfQuality, float> totalDurationPerQualityLevel, float minFPS, float maxFPS, float trueAverageFPS);
        void PerformanceProblemsDetected(string environment);

        LevelOfQuality Quality { get; }
    }
}
