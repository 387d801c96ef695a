/// <summary>
/// Message kinds; gr_MATCH is zero and gr_TOUR_MATCH is one.
/// </summary>
public enum GT_Msg_Type
{
	gr_MATCH = 0,
	gr_TOUR_MATCH
}
