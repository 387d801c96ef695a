/*
 * Byte codes for operation parameters; several names alias others, so PLAYER_ID equals PlayerId at
 * 232 and SERVER_TIME reuses PROFILE_ATTRIBUTES value 250, keeping both enums in step.
 */
#define UNITY
public enum ParameterCode : byte
{
Address = 230,
Token = 231,
PlayerId = 232,
IPV6Address = 233,
IPV4Address = 234,
GameServerRelays = 235,
PLAYER_ID = PlayerId,
PLAYER_PSW = 236,
PLAYER_DEVICE_ID = 237,
PLAYER_FB_ID = 238,
SERVER_ADRESS = Address,
SERVER_TOKEN = Token,
SERVER_RELAYS = GameServerRelays,
SVEA_DEVICE_ID = 239,
SVEA_MAC = 240,
COMMAND = 1,
CHALLENGE_ID = 2,
SERVER_TIME = (byte)PROFILE_ATTRIBUTES.SERVER_TIME_TICKS,
CLIENT_TIME = (byte)PROFILE_ATTRIBUTES.CLIENT_TIME_STAMP,
SERVER_RTT = (byte)PROFILE_ATTRIBUTES.NETWORK_RTT,
}
