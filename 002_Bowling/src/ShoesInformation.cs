/*
 * A floating-menu window whose overrides all do nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShoesInformation : FloatinMenuWnd
{
    #region VARIABLES

    #endregion

    public override void connectionStateChange()
    {
    }

    public override void Hide()
    {
    }

    public override void Init()
    {
    }

    public override void Refresh()
    {
    }
}
