/*
 * Turns numbers and shop prices into display strings. KiloFormat shortens large counts to K or M,
 * and CardFormat builds a day count with a singular or plural label. managePriceBlock and
 * ParsePrice apply the same cost-type rules. The first shows the coin or chip icon on given UI
 * elements and fills in the price text. The second returns the same choice as flags and a string.
 */
using Models;
using UnityEngine;
using UnityEngine.UI;
using Common;

public static class UGUIHelper
{
    /// <summary>
    /// Localized free label, looked up by key once when the class is first used.
    /// </summary>
    private static string FREESTRING = SpriteTextHelper.GetTextFromXMLByKey("FREE");
    
    public static string KiloFormat (float num)
    {
        if (num >= 10000000f)
        {
            return (num / 1000000f).ToString ("#,0 M");
        }
        if (num >= 1000000f)
        {
            return (num / 1000000f).ToString ("0.#") + " M";
        }
        if (num >= 100000f)
        {
            return (num / 1000f).ToString ("#,0 K");
        }
        if (num >= 10000f)
        {
            return (num / 1000f).ToString ("0,#") + " K";
        }

        return num.ToString();

    }

    public static string KiloFormatWithoutSpace (float num)
    {
        if (num >= 10000000f)
        {
            return (num / 1000000f).ToString ("#,0M");
        }
        if (num >= 1000000f)
        {
            return (num / 1000000f).ToString ("0.#") + "M";
        }
        if (num >= 100000f)
        {
            return (num / 1000f).ToString ("#,0K");
        }
        if (num >= 10000f)
        {
            return (num / 1000f).ToString ("0,#") + "K";
        }
        return num.ToString();
    }

    public static string CardFormat (int days)
    {
        if (days > 1)
        {
            return days.ToString("# Days");
        }
        return days.ToString("# Day");
    }

    public static void managePriceBlock (Image chips, Image coins, Text price, mdl_Shop_Item item)
    {
        if (chips == null || coins == null || price == null)
        {
            return;
        }
        // A cost type not listed here leaves the icons and text as they were.
        switch (item.cost_type)
        {
            case COST_TYPE.CT_FREE:
                coins.gameObject.SetActive(false);
                chips.gameObject.SetActive(false);
                price.text = FREESTRING;
                break;
            // CT_GAME and CT_ALL both show coins and the cost_count_g amount.
            case COST_TYPE.CT_GAME:
            case COST_TYPE.CT_ALL:
                coins.gameObject.SetActive(true);
                chips.gameObject.SetActive(false);
                price.text = UGUIHelper.KiloFormat(item.cost_count_g);
                break;
            case COST_TYPE.CT_GAME1:
                coins.gameObject.SetActive(false);
                chips.gameObject.SetActive(true);
                price.text = UGUIHelper.KiloFormat(item.cost_count_g1);
                break;
            // Real-money prices hide both icons and rely on the "$ " prefix instead.
            case COST_TYPE.CT_REAL:
                coins.gameObject.SetActive(false);
                chips.gameObject.SetActive(false);
                price.text = "$ " + UGUIHelper.KiloFormat(item.cost_count_r);
                break;
        }
    }


    public static void ParsePrice(ref bool isChips, ref bool isCoins, ref string price, mdl_Shop_Item item) 
    {
        isChips = false;
        isCoins = false;
        price = string.Empty;
        
        switch (item.cost_type)
        {
            case COST_TYPE.CT_FREE:
                isChips = false;
                isCoins = false;
                price = FREESTRING;
                break;
            case COST_TYPE.CT_GAME:
            case COST_TYPE.CT_ALL:
                isChips = false;;
                isCoins = true;
                price = UGUIHelper.KiloFormat(item.cost_count_g);
                break;
            case COST_TYPE.CT_GAME1:
                isChips = true;
                isCoins = false;
                price = UGUIHelper.KiloFormat(item.cost_count_g1);
                break;
            case COST_TYPE.CT_REAL:
                isChips = false;
                isCoins = false;
                price = "$ " + UGUIHelper.KiloFormat(item.cost_count_r);
                break;
        }
    }
}
