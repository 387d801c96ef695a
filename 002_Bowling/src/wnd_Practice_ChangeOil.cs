/*
 * On open, Init calls Refresh, which marks the selected oil pattern: of the three toggle groups,
 * only the one matching the 1-based oil setting shows its second state.
 */
using UnityEngine;

public class wnd_Practice_ChangeOil : FloatinMenuWnd {


	public FloatinMenuWnd.toggleButton[] oil1;
	public FloatinMenuWnd.toggleButton[] oil2;
	public FloatinMenuWnd.toggleButton[] oil3;
	public wnd_Practice_ChangeOil() {
		
	}

	public override void Init()
	{
		Refresh();
	}

	public override void Hide()
	{
			
	}
	public override void Refresh()
	{
		manageOilSelection(oil1, oil2, oil3);
	}
    public override void connectionStateChange()
    {

    }
}
