/*
 * Reads in-app product definitions from the "iapData" config file, using the section for the
 * current channel id, else the platform name, else "Default". Each entry becomes an IAPProduct.
 * Its store id is recorded in allProductIds and the product is placed in a diamond, monthly or
 * push list by its type. Prices start from config and can later be replaced with store prices or
 * with CN prices. Lookups search the three lists in the order diamond, monthly, push and stop at
 * the first match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Config "type" strings must match these names exactly, since Enum.Parse is called without
/// ignoring case.
/// </summary>
public enum IAPType
{
    Diamond,
    Monthly,
    Weekend,
    Starter,
}

public class IAPProduct
{
    public IAPType type;

    public string id;           //id
    public string name;         //名字
    public string productId;    //商店id
    public int gold;            //金币
    public int diamond;         //钻石
    public Dictionary<string, object> weapons;        //产品适用的武器
    public List<object> planes;          //产品适用的飞机
    public string scale;        //尺寸
    public string price;
    public float price_CN;
    public float price_GA;

    public int index;
}

public class IAPProductManager : DataMgrSingleton<IAPProductManager>
{
    public List<IAPProduct> productOfIAP = new List<IAPProduct>(5);     //不同的数量不同的产品
    public List<IAPProduct> productOfMonthly = new List<IAPProduct>(1); //一个月内所有支付次数只显示一次的月卡
    public List<IAPProduct> productsOfPush = new List<IAPProduct>(5);   //推送购买
    public string PayCallbackURL;
    /// <summary>
    /// This list holds the store id of every parsed product, whatever its type.
    /// </summary>
    public List<string> allProductIds = new List<string>(10);           //所有productId
    public bool pointWallVisible = true;

    protected override void LoadConfig()
    {
        string content = ConfigDataHelper.ReadFileContent("iapData");
        var dicAllPlatform = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;

        string channelId = MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId();
        
        string platform = MonoSingleton<GameConfigManager>.inst.Config.currentPlatform.ToString();

        Dictionary<string, object> iapDict = null;
        
        // A channel section wins over a platform section; for example, if both are present, only
        // the channel's products are loaded.
        if (dicAllPlatform.ContainsKey(channelId) == true)
        {
            iapDict = dicAllPlatform[channelId] as Dictionary<string, object>;
        }
        else if(dicAllPlatform.ContainsKey(platform) == true)
        {
            iapDict = dicAllPlatform[platform] as Dictionary<string, object>;
        }
        else
        {
            // If none of the three sections exists, this lookup throws.
            iapDict = dicAllPlatform["Default"] as Dictionary<string, object>;
        }

        // A section that is not a JSON object leaves the lists with their previous contents and
        // requests no product data.
        if (iapDict != null)
        {
            // The lists are cleared first so a reload does not duplicate products.
            allProductIds.Clear();
            productOfIAP.Clear();
            productOfMonthly.Clear();
            productsOfPush.Clear();
            
            foreach (KeyValuePair<string, object> pair in iapDict)
            {
                var item = pair.Value as Dictionary<string, object>;

                var one = new IAPProduct();

                // The keys "type", "productId", "price", "price_GA", "price_CN" and "name" are
                // required; a missing key or a bad number throws and stops the whole load.
                one.type = (IAPType)Enum.Parse(typeof(IAPType), item["type"].ToString());
                one.id = pair.Key;
                one.productId = item["productId"].ToString();
                one.price = item["price"].ToString();
                one.price_GA = float.Parse(item["price_GA"].ToString());
                one.price_CN = float.Parse(item["price_CN"].ToString());
                one.name = item["name"].ToString();

                allProductIds.Add(one.productId);

                // Optional keys fall back to 0, an empty string or null.
                if (item.ContainsKey("index"))
                {
                    one.index = int.Parse(item["index"].ToString());
                }
                else
                {
                    one.index = 0;
                }

                if (item.ContainsKey("diamond"))
                {
                    one.diamond = int.Parse(item["diamond"].ToString());
                }
                else
                {
                    one.diamond = 0;
                }
                if (item.ContainsKey("gold"))
                {
                    one.gold = int.Parse(item["gold"].ToString());
                }
                else
                {
                    one.gold = 0;
                }
                if (item.ContainsKey("scale"))
                {
                    one.scale = item["scale"].ToString();
                }
                else
                {
                    one.scale = string.Empty;
                }
                if (item.ContainsKey("weapons"))
                {
                    one.weapons = item["weapons"] as Dictionary<string, object>;
                }
                else
                {
                    one.weapons = null;
                }
                // The config key is "plane", singular, even though the field is a list.
                if (item.ContainsKey("plane"))
                {
                    one.planes = item["plane"] as List<object>;
                }
                else
                {
                    one.planes = null;
                }

                // Each product goes into exactly one list: Diamond goes to productOfIAP, Weekend
                // or Starter to productsOfPush, and Monthly to productOfMonthly.
                if (one.type == IAPType.Diamond)
                {
                    productOfIAP.Add(one);
                }
                else if (one.type == IAPType.Weekend || one.type == IAPType.Starter)
                {
                    productsOfPush.Add(one);
                }
                else if (one.type == IAPType.Monthly)
                {
                    productOfMonthly.Add(one);
                }
            }

            // The store ids are handed on only after every product has parsed.
            Singleton<IAPManager>.inst.RequestProductData(allProductIds);
        }
    }



    /// <summary>
    /// Only the first product with this id has its price changed, and an unknown id is ignored.
    /// </summary>
    public void UpdateProductPrice(string productId, string price)
    {
        for (int i = 0; i < productOfIAP.Count; i++)
        {
            if (productOfIAP[i].productId == productId)
            {
                productOfIAP[i].price = price;
                return;
            }
        }
        for (int i = 0; i < productOfMonthly.Count; i++)
        {
            if (productOfMonthly[i].productId == productId)
            {
                productOfMonthly[i].price = price;
                return;
            }
        }
        for (int i = 0; i < productsOfPush.Count; i++)
        {
            if (productsOfPush[i].productId == productId)
            {
                productsOfPush[i].price = price;
                return;
            }
        }
    }

    public void UpdateProductPriceCN()
    {
        for (int i = 0; i < productOfIAP.Count; i++)
        {
            // The CN price is formatted after a yen sign, so a price_CN of 6 gives "￥6".
            productOfIAP[i].price = "￥" + productOfIAP[i].price_CN;
        }        
        for (int i = 0; i < productOfMonthly.Count; i++)
        {
            productOfMonthly[i].price = "￥" + productOfMonthly[i].price_CN;
        }
        for (int i = 0; i < productsOfPush.Count; i++)
        {
            productsOfPush[i].price = "￥" + productsOfPush[i].price_CN;
        }
    }

    /// <summary>
    /// This checks allProductIds, so it matches products of any type.
    /// </summary>
    public bool ContainProduct(string productId)
    {
        return allProductIds.Contains(productId);
    }

    public IAPProduct GetProduct(string productId)
    {
        for (int i = 0; i < productOfIAP.Count; i++)
        {
            if (productOfIAP[i].productId == productId)
            {
                return productOfIAP[i];
            }
        }
        for (int i = 0; i < productOfMonthly.Count; i++)
        {
            if (productOfMonthly[i].productId == productId)
            {
                return productOfMonthly[i];
            }
        }
        for (int i = 0; i < productsOfPush.Count; i++)
        {
            if (productsOfPush[i].productId == productId)
            {
                return productsOfPush[i];
            }
        }
        // Null means no product with this store id was loaded.
        return null;
    }
}
