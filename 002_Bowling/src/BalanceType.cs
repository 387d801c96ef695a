/// <summary>
/// Two currency kinds; CHIPS is 0 and so the default value.
/// </summary>
public enum BalanceType
{
	CHIPS, COINS
}
