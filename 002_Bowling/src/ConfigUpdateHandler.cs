/// <summary>
/// Delegate type for callbacks that receive a YandexAppMetricaConfig and return nothing.
/// </summary>
public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
