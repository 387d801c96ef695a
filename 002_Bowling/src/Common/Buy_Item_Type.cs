/*
 * Purchase kinds numbered from 1; the members after IT_BALANCE take 2 to 6.
 */
namespace Common
{
    public enum Buy_Item_Type
    {
        IT_BALANCE = 1,
        IT_ITEM,
        IT_EROOR,
        IT_EQVIP,
        IT_SERVICE,
        IT_PROMO,
    }
}
