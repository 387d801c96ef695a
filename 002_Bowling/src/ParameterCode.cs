#define UNITY
public enum ParameterCode : byte
{
/// <summary>
/// Every value is fixed by hand, so reordering members changes nothing.
/// </summary>
Address = 230,
Token = 231,
PlayerId = 232,
IPV6Address = 233,
IPV4Address = 234,
GameServerRelays = 235,
}
