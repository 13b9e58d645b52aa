/*
 * View model for one row of the diamond-to-gold exchange list. GoldExchangePageLogic sets the
 * exchange id, base gold amount, bonus, diamond price, price color, sprites and name, and the view
 * binds to the Property accessors. Click opens a confirmation that shows the total gold and the
 * price. Its callback either requests the exchange from the server or opens the not-enough-money
 * page.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class GoldExchangeItemModel : Context
{
    /// <summary>
    /// The exchange key from the config, sent to the server and the confirm page. As a plain field,
    /// changing it does not notify the view.
    /// </summary>
    public string id;
    private readonly Property<string> _privateItemNameProperty = new Property<string>();
    public Property<string> ItemNameProperty
    {
        get
        {
            return this._privateItemNameProperty;
        }
    }
    public string ItemName
    {
        get
        {
            return this.ItemNameProperty.GetValue();
        }
        set
        {
            this.ItemNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateItemSpriteNameProperty = new Property<string>();
    public Property<string> ItemSpriteNameProperty
    {
        get
        {
            return this._privateItemSpriteNameProperty;
        }
    }
    public string ItemSpriteName
    {
        get
        {
            return this.ItemSpriteNameProperty.GetValue();
        }
        set
        {
            this.ItemSpriteNameProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateTargetAmountProperty = new Property<int>();
    public Property<int> TargetAmountProperty
    {
        get
        {
            return this._privateTargetAmountProperty;
        }
    }
    /// <summary>
    /// The base gold for this exchange, without the bonus held in AddCount.
    /// </summary>
    public int TargetAmount
    {
        get
        {
            return this.TargetAmountProperty.GetValue();
        }
        set
        {
            this.TargetAmountProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateAddCountProperty = new Property<int>();
    public Property<int> AddCountProperty
    {
        get
        {
            return this._privateAddCountProperty;
        }
    }
    /// <summary>
    /// Bonus gold added on top of TargetAmount. Click shows their sum, for example 1000 + 200 =
    /// 1200.
    /// </summary>
    public int AddCount
    {
        get
        {
            return this.AddCountProperty.GetValue();
        }
        set
        {
            this.AddCountProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateDiamondProperty = new Property<int>();
    public Property<int> DiamondProperty
    {
        get
        {
            return this._privateDiamondProperty;
        }
    }
    public int Diamond
    {
        get
        {
            return this.DiamondProperty.GetValue();
        }
        set
        {
            this.DiamondProperty.SetValue(value);
        }
    }

    private readonly Property<Color> _privateDiamondTxtColorProperty = new Property<Color>();
    public Property<Color> DiamondTxtColorProperty
    {
        get
        {
            return this._privateDiamondTxtColorProperty;
        }
    }
    /// <summary>
    /// White when the owned diamonds cover the price and red otherwise. It is set by the list page
    /// and not refreshed by Click.
    /// </summary>
    public Color DiamondTxtColor
    {
        get
        {
            return this.DiamondTxtColorProperty.GetValue();
        }
        set
        {
            this.DiamondTxtColorProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateBKGSpriteProperty = new Property<string>();
    public Property<string> BKGSpriteProperty
    {
        get
        {
            return this._privateBKGSpriteProperty;
        }
    }
    public string BKGSprite
    {
        get
        {
            return this.BKGSpriteProperty.GetValue();
        }
        set
        {
            this.BKGSpriteProperty.SetValue(value);
        }
    }

    public void Click()
    {
        // The confirmation callback runs later, so it checks diamonds again at confirm time
        // instead of relying on the color computed earlier.
        ExchangeConfirmPage.Show(id, TargetAmount + AddCount, Diamond, () =>
        {
            if (UserProfile.inst.Diamond >= Diamond)
            {
                // The channel id is sent together with the exchange id.
                MonoSingleton<Client>.inst.Request("GoldExchange", id, MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId());
            }
            else
            {
                // The full price is passed, not the shortfall: a price of 50 with 30 owned still
                // asks for 50.
                int needDiamond = Diamond;
                NeedMoreMoneyPage.Show(new List<Cost> { new Cost(CostType.diamond, needDiamond) }, null);
            }
        });
        // The sound plays when the confirm page opens, whether or not the exchange is later
        // confirmed.
        UnitsAudioHelper.PlayeUIClip("ExchangeDiamondToGold");
    }
}
