using FSerialize;

using Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Models
{
/// <summary>
/// Инвентарь в котором хранятся вещи
/// </summary>
public class mdl_Inventory : FSerializeModel
{
    /// <summary>
    /// Список итемов [id] - item
    /// </summary>
    public Dictionary<int, mdl_Item> item_list;

    /// <summary>
    /// Список услуг [OfferType] - услуги
    /// </summary>

    public Dictionary<OfferType, mdl_Services> services;

    /// <summary>
    /// Init runs here, so item_list and services are never null after construction.
    /// </summary>
    public mdl_Inventory()
    {
        Init();
}
    /// <summary>
    /// Пустой ли инвентарь
    /// </summary>
    public bool isEmpty()
    {
        // Only items are counted; services do not make the inventory non-empty.
        if (item_list.Count > 0)
            return false;
        return true;
    }

    /// <summary>
    /// Инициализация полей модели
    /// </summary>
    public void Init()
    {
        item_list = new Dictionary<int, mdl_Item>();
        // Starts with one empty services entry each for Count and Subscription offers.
        services = new Dictionary<OfferType, mdl_Services>() { { OfferType.Count, new mdl_Services() }, { OfferType.Subscription, new mdl_Services() } };
    }

    public void LogItems()
    {
        StringBuilder _sb = new StringBuilder();
        foreach (KeyValuePair<int, mdl_Item> kvp in item_list)
        {
            // Each line reads key:item_id-base_ide-item_type-user_item_id.
            _sb.AppendFormat("{0}:{1}-{2}-{3}-{4}\n", kvp.Key, kvp.Value.item_id, kvp.Value.base_ide, kvp.Value.item_type, kvp.Value.user_item_id);
        }
        Logger.Global.LogInfo(_sb.ToString());
    }
    /// <summary>
    /// Возвращает вещь по её id
    /// </summary>
    public mdl_Item GetItemInInventary(int invId)
    {
        // Returns null rather than throwing when the id is missing.
        return item_list.ContainsKey(invId) ? item_list[invId] : null;
    }

    /// <summary>
    /// Возвращает итемы по айди в магазине
    /// </summary>
    public List<mdl_Item> GetItemByShopId(int itemId)
    {
        // One shop id can match several inventory items. Returns an empty list when none match.
        return item_list.Where(i => i.Value.item_id == itemId).Select(i => i.Value).ToList();
    }

    /// <summary>
    /// Возвращает вещи определенного типа в инвентаре
    /// </summary>
    public Dictionary<int, mdl_Item> getItemsOfType(SHOP_ITEM_TYPE type)
    {
        // Returns a new dictionary that keeps the inventory keys; changing it does not change
        // item_list.
        return item_list.Where(i => i.Value.item_type == type).ToDictionary(i => i.Key, i => i.Value);
    }
}
}
