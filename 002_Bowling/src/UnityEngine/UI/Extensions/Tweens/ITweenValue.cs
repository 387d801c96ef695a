/*
 * Internal tween contract: TweenValue takes a float progress value, alongside duration, time-scale
 * and target checks and a Finished call.
 */
using UnityEngine;


namespace UnityEngine.UI.Extensions.Tweens
{
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale { get; }

        float duration { get; }

        bool ValidTarget();

        void Finished();
    }
}
