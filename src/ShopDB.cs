/*
 * Defines the shop record types and loads three tables into them: shop rows with sell-index and
 * percent lists, cash shop rows copied field by field, and sell groups with item index and count
 * lists. Load clears all three lists first and fills them in that order. Each list is exposed
 * directly through a property, so callers share the loaded objects.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class SHOP_ITEM_DATA
{
    public ObscuredInt Index;
    public ObscuredInt Count;
}

public class PARSE_SHOP_ITEM_DATA
{
    public ObscuredInt Index;
    public ObscuredInt Count;
}

public class SHOP_DATA
{
    public ObscuredInt Index;
    /// <summary>
    /// Filled from comma-separated table cells. SellIndex and Percent are parsed separately, and
    /// their lengths are not compared.
    /// </summary>
    public List<ObscuredInt> SellIndex = new List<ObscuredInt>();
    public List<ObscuredInt> Percent = new List<ObscuredInt>();
}

public class CASH_SHOP_DATA
{
    public ObscuredInt Index;
    public CASH_TYPE Type;
    public CASH_TYPE BuyType;
    public ObscuredInt Value;
    public ObscuredInt BuyPrice;
    public ObscuredString SpriteName;
}

public class ShopDB
{
    List<SHOP_DATA> m_shopData = new List<SHOP_DATA>();
    List<CASH_SHOP_DATA> m_cashShopData = new List<CASH_SHOP_DATA>();
    List<SELL_GROUP_DATA> m_sellGroupData = new List<SELL_GROUP_DATA>();


    public List<SHOP_DATA> SHOP_DATA { get { return m_shopData; } }
    public List<CASH_SHOP_DATA> CASH_SHOP_DATA { get { return m_cashShopData; } }
    public List<SELL_GROUP_DATA> SELL_GROUP_DATA { get { return m_sellGroupData; } }


    public void Load()
    {
        m_shopData.Clear();
        m_cashShopData.Clear();
        m_sellGroupData.Clear();

        var csvShopData = Resources.Load<ShopTable>(ResourcePath.PATH_RESOURCE_TABLE + "ShopTable");

        int nSize = csvShopData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            SHOP_DATA shopData = new SHOP_DATA();
            shopData.Index = csvShopData.param[i].Index;
            // Contains is used here, not Equals, so any cell that includes the text "None"
            // anywhere leaves the list empty.
            if (!csvShopData.param[i].SellIndex.Contains("None"))
            {
                var str = csvShopData.param[i].SellIndex.Split(',');
                for (int j = 0, nLength = str.Length; j < nLength; j++)
                {
                    shopData.SellIndex.Add(int.Parse(str[j]));
                }
            }

            if (!csvShopData.param[i].Percent.Contains("None"))
            {
                var str = csvShopData.param[i].Percent.Split(',');
                for (int j = 0, nLength = str.Length; j < nLength; j++)
                {
                    shopData.Percent.Add(int.Parse(str[j]));
                }
            }
            m_shopData.Add(shopData);
        }

        var csvCashShopData = Resources.Load<CashShopTable>(ResourcePath.PATH_RESOURCE_TABLE + "CashShopTable");
        // Cash shop rows are copied one to one, with Type and BuyType cast to CASH_TYPE.
        nSize = csvCashShopData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            CASH_SHOP_DATA cashShopData = new CASH_SHOP_DATA();
            cashShopData.Index = csvCashShopData.param[i].Index;
            cashShopData.Type = (CASH_TYPE)csvCashShopData.param[i].Type;
            cashShopData.BuyType = (CASH_TYPE)csvCashShopData.param[i].BuyType;
            cashShopData.Value = csvCashShopData.param[i].Value;
            cashShopData.BuyPrice = csvCashShopData.param[i].BuyPrice;
            cashShopData.SpriteName = csvCashShopData.param[i].SpriteName; ;
            m_cashShopData.Add(cashShopData);
        }

        // Resources.Load yields null for a missing asset, which makes the param access throw.
        var csvSellGroupData = Resources.Load<SellGroupTable>(ResourcePath.PATH_RESOURCE_TABLE + "SellGroupTable");
        nSize = csvSellGroupData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            SELL_GROUP_DATA sellGroupData = new SELL_GROUP_DATA();
            sellGroupData.Index = csvSellGroupData.param[i].Index;
            if (!csvSellGroupData.param[i].ItemIndex.Contains("None"))
            {
                var str = csvSellGroupData.param[i].ItemIndex.Split(',');
                for (int j = 0, nLength = str.Length; j < nLength; j++)
                {
                    sellGroupData.ItemIndex.Add(int.Parse(str[j]));
                }
            }

            // "Count1" is checked before "None" and gives every item a count of 1, one per entry
            // already in ItemIndex; e.g. ItemIndex "5,6,7" yields ItemCount [1,1,1]. This relies
            // on ItemIndex being parsed just above, and if ItemIndex was "None", ItemCount stays
            // empty.
            if (csvSellGroupData.param[i].ItemCount.Contains("Count1"))
            {
                var nLength = sellGroupData.ItemIndex.Count;
                for (int j = 0; j < nLength; j++)
                {
                    sellGroupData.ItemCount.Add(1);
                }
            }
            else if (!csvSellGroupData.param[i].ItemCount.Contains("None"))
            {
                // Otherwise each comma-separated count is parsed, e.g. "2,10" gives [2,10]. A
                // non-numeric piece makes int.Parse throw.
                var str = csvSellGroupData.param[i].ItemCount.Split(',');
                for (int j = 0, nLength = str.Length; j < nLength; j++)
                {
                    sellGroupData.ItemCount.Add(int.Parse(str[j]));
                }
            }

            m_sellGroupData.Add(sellGroupData);
        }
    }
}
