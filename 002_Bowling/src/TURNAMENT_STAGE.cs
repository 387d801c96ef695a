/// <summary>
/// Stage of a tournament bracket room (mdl_ST_Room.stage), counted back from the final: 0 the
/// final, 1 the round before it, 2 the round before that.
/// </summary>
public enum TURNAMENT_STAGE
{
	TS_FINAL = 0,
	TS_1_H = 1,
	TS_2_H = 2
}
