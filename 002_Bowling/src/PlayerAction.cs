/// <summary>
/// Single-member enum; UpdatePaymentData is its only value, zero.
/// </summary>
public enum PlayerAction
{
	UpdatePaymentData
}
