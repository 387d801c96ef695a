/// <summary>
/// Each frame, shows the lane board number under the dragged ball while the player is at the start
/// position and the dragger is below show_line_number_distance. The label is hidden in every other
/// case.
/// </summary>
public class ShoesNumber : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject label;

	public RunPsycsTest run;

	public UnityEngine.GameObject dragger;

	public int pl;

	private UnityEngine.UI.Text _plateNumber;

	private UnityEngine.UI.Text PlateNumber
	{
		get
		{
			if (_plateNumber == null)
			{
				_plateNumber = label.GetComponentInChildren<UnityEngine.UI.Text>();
			}
			return _plateNumber;
		}
	}

	private void Update()
	{
		if (GameParams.playerLocation == PLAYER_STATE.START_POS)
		{
			label.SetActive(true);
			if (dragger.transform.localPosition.y < GameParams.show_line_number_distance)
			{
				bool flag = GameParams.GetSetting(SettingType.G_LEFT_HAND) != 0;
				// Shifts ball x by half the lane width, divides by one_desc and counts from 1, so
				// x at the left edge gives board 1. Only boards 1 to 39 are shown.
				pl = (int)((run.ballDrag.transform.position.x + GameParams.m_road_width / 2f) / GameParams.one_desc + 1f);
				if (pl > 0 && pl <= 39)
				{
					if (flag)
					{
						// The left-hand setting mirrors the count, so board 1 becomes 39 and board
						// 39 becomes 1.
						pl = 40 - pl;
					}
					PlateNumber.text = pl.ToString();
				}
				else
				{
					label.SetActive(false);
				}
			}
			else
			{
				label.SetActive(false);
			}
		}
		else
		{
			label.SetActive(false);
		}
	}
}
