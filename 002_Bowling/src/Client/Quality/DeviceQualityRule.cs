/*
 * A serializable rule that ties a rule kind and its string value to a LevelOfQuality.
 */
using UnityEngine;

namespace Client.Quality
{
    [System.Serializable]
    public struct DeviceQualityRule
    {
        public DeviceQualityRuleType Type;
        public string Value;
        public LevelOfQuality Quality;
    }

    public enum DeviceQualityRuleType
    {
        DeviceModel,
        GraphicsDeviceModel,
        iOSDeviceGeneration
    }
}
