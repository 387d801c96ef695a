/// <summary>
/// Setting identifiers. R_SCORE reuses FRAME_COUNT's value 6, so the two compare equal and cannot
/// be told apart, and no member takes the value 19.
/// </summary>
public enum SettingType{
	G_SOUNDS = 0,
	OFF_CROSSOVER = 1,
	CHANGE_OIL = 2,
	CHANGE_LANE = 3,
	SHOW_OIL_PATTERN = 4,
	LIFT_BUMPERS = 5,
	FRAME_COUNT = 6,
	CORE_STATE = 7,
	VIBRATION = 8,
	G_SHOW_TRAJECTORY = 9,
	G_SHOW_BALLINFO = 10,
	G_SCORE_TYPE = 11,
	G_LEFT_HAND = 12,
	G_SHOW_TRACES = 13,
	G_SHOW_POIN = 14,
	G_BALL_STYLE = 15,
	R_TIMER = 16,
	G_SHOW_ARROWS = 17,
	G_SHOW_APT1 = 18,
	R_SCORE = FRAME_COUNT,
	R_TIMER_VALUE = 20,
	G_SHOW_APT14 = 21,
	G_SHOW_APT39 = 22,
	G_ROLLING = 23,
	A_SHOW_CHART = 24,
	A_SHOW_UESAL = 25
}
