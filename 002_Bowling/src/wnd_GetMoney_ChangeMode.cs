/*
 * A floating menu window that overrides every abstract member with an empty body, so only the base
 * open and close steps run.
 */
using UnityEngine;
using UnityEngine.UI;

public class wnd_GetMoney_ChangeMode : FloatinMenuWnd {



    public wnd_GetMoney_ChangeMode() {

    }

    public override void Init()
    {
    }

    public override void Hide()
    {

    }
    public override void Refresh()
    {

    }
    public override void connectionStateChange()
    {

    }
}
