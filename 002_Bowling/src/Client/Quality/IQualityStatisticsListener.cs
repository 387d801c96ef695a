/*
 * Public listener for quality statistics. It is told the initial level with its description and
 * GPU feature support, any performance problems with per-level durations and FPS figures, and when
 * the account login completes.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Client.Quality
{
    public interface IQualityStatisticsListener
    {
        void OnInitialQualitySet(LevelOfQuality levelOfQuality, string description, bool supportsOpenGLES3, bool supportsTextureCompression);
        void OnPerformanceProblems(string environment, string envAdditionalData, Dictionary<LevelOfQuality, float> badDurations, Dictionary<LevelOfQuality, float> totalDurations, LevelOfQuality initialQuality, string initialQualityDescription, float minFPS, float maxFPS, float avgFPS);
        void LoginAccountCompleted();
    }
}
