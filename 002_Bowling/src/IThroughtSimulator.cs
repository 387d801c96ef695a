/// <summary>
/// Simulator contract: run Simulate, fetch ThroughtData, query oil, and store RunPsycsTest results.
/// </summary>
public interface IThroughtSimulator
{
	bool Simulate();

	ThroughtData getNextThrought();

	int getOilForTh(ThroughtData th);

	void saveThroughtDataRelease(RunPsycsTest data);

	void saveThroughtDataEndThrought(RunPsycsTest data);

	int getCurrentBallID();
}
