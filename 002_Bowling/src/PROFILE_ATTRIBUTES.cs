/// <summary>
/// Byte-backed attributes at 250, 251 and 252, reused by ParameterCode time codes.
/// </summary>
public enum PROFILE_ATTRIBUTES : byte
{
	SERVER_TIME_TICKS = 250,
	CLIENT_TIME_STAMP,
	NETWORK_RTT
}
