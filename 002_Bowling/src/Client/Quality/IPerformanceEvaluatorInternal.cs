/*
 * Internal contract for a performance evaluator: the manager, the enabled flag and the settings
 * are write-only, the environment strings can be read and written, and there is a Reset call.
 */
using UnityEngine;
namespace Client.Quality
{
    internal interface IPerformanceEvaluatorInternal
    {
        IQualityManagerInternal Manager { set; }
        bool enabled { set; }

        PerformanceEvaluatorSettings Settings { set; }

        string Environment { get; set; }
        string EnvironmentData { get; set; }

        void Reset();
    }
}
