/// <summary>
/// Offer kinds; Count is an ordinary member with value zero, not a length.
/// </summary>
public enum OfferType
{
	Count,
	Subscription,
	None
}
