/// <summary>
/// Shot record of ids, speed, RpM, three ten-entry flag arrays and a result state. makeTrue zeroes
/// ballId, speed and RpM, leaves throughid alone, sets every flag true and clears States.
/// </summary>
public class mdl_ShootData
{
	public int ballId;
	public int throughid;
	public float speed;
	public float RpM;
	public bool[] Before;
	public bool[] Previos;
	public bool[] Current;
	public THResultStates States;

	public void makeTrue()
	{
		ballId = 0;
		speed = 0;
		RpM = 0;
		Before = new bool[10];
		Previos = new bool[10];
		Current = new bool[10];
		for (int i = 0; i < Previos.Length; i++)
		{
			Before[i] = true;
			Previos[i] = true;
			Current[i] = true;
		}

		States = THResultStates.None;
	}
}
