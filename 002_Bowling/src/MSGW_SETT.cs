/// <summary>
/// Three setting kinds, MS_MASG, MS_PUSH and MS_EMAIL, numbered zero to two.
/// </summary>
public enum MSGW_SETT
{
	MS_MASG,
	MS_PUSH,
	MS_EMAIL
}
