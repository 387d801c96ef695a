/*
 * Serializable settings for the evaluator and predictor, bundled into a ScriptableObject asset
 * created from the editor menu; settings count as valid only with a positive minimum acceptable
 * FPS, so a default struct is invalid.
 */
using UnityEngine;

namespace Client.Quality
{
  [System.Serializable]
  public struct PerformanceEvaluatorSettings
  {
    public float StartDelayInSeconds;
    public float MinimumAcceptableFPS;
    public float MaximumPerformanceProblemsDuration;

    [Range(0f, 1f)]
    public float FPSLerpCoefficient;

    public bool IsValid { get { return MinimumAcceptableFPS > 0; } }
  }

  [CreateAssetMenu(menuName = "Quality Settings")]
  public class QualitySettings : ScriptableObject
  {
    public PerformanceEvaluatorSettings EvaluatorSettings;
    public QualityPredictorSettings PredictorSettings;

    public bool IsValid { get { return EvaluatorSettings.IsValid; } }
  }
}
