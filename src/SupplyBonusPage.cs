/*
 * Shows the rewards from an opened supply box, one SupplyBonusItem per reward, and holds the
 * page's block until every reward has been tapped or twenty seconds pass. OnBringIn takes the
 * title and the list of SupplyBoxObject rewards from the PageData, sizes the background and grid
 * by reward count in SetLayout, then builds the Bonus collection in ShowBonusList. Tap messages
 * named "SupplyBoxTapBonus" arrive through Messenger and are counted by distinct name in
 * bonusTapedList. ReleaseBlock is reached either from the last tap or from the timer started in
 * OnEnable; it shows the close button and turns the block option off.
 */
#region

using System.Collections.Generic;
using EZData;
using UnityEngine;

#endregion

public class SupplyBonusPage : BasePage
{
	private readonly Property<string> _privateTitleProperty;
	private readonly Property<bool> _privateShowCloseBtnProperty;
	private readonly Property<int> _privateBoxTypeProperty;
	/// <summary>
	/// The reward entries shown on the page. ShowBonusList clears this collection and rebuilds it
	/// on every call.
	/// </summary>
	private readonly Collection<SupplyBonusItem> _privateBonus;
	public UISprite sprite_background;
	public UIGrid bonusGrid;
	/// <summary>
	/// The rewards for the current showing, replaced by the list passed to OnBringIn. Its Count
	/// sets the layout and also how many distinct taps release the block.
	/// </summary>
	protected List<SupplyBoxObject> bonusList;
	/// <summary>
	/// Names already reported by tap messages. A name is never added twice, so Count is the number
	/// of distinct rewards tapped.
	/// </summary>
	private List<string> bonusTapedList;

	public Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	public Property<bool> ShowCloseBtnProperty
	{
		get
		{
			return this._privateShowCloseBtnProperty;
		}
	}

	public bool ShowCloseBtn
	{
		get
		{
			return this.ShowCloseBtnProperty.GetValue();
		}
		set
		{
			this.ShowCloseBtnProperty.SetValue(value);
		}
	}

	public Property<int> BoxTypeProperty
	{
		get
		{
			return this._privateBoxTypeProperty;
		}
	}

	public int BoxType
	{
		get
		{
			return this.BoxTypeProperty.GetValue();
		}
		set
		{
			this.BoxTypeProperty.SetValue(value);
		}
	}

	public Collection<SupplyBonusItem> Bonus
	{
		get
		{
			return this._privateBonus;
		}
	}

	public SupplyBonusPage()
	{
		this._privateTitleProperty = new Property<string>();
		this._privateShowCloseBtnProperty = new Property<bool>();
		this._privateBoxTypeProperty = new Property<int>();
		this._privateBonus = new Collection<SupplyBonusItem>(false);
		this.bonusList = new List<SupplyBoxObject>();
		this.bonusTapedList = new List<string>();
	}

	private void Awake()
	{
		// The listener is added in Awake and removed in OnDestroy, so it stays registered while
		// the page is disabled, for as long as the object exists.
		Messenger<string>.AddListener("SupplyBoxTapBonus", this.SupplyBoxTapBonus);
	}

	private void OnDestroy()
	{
		Messenger<string>.RemoveListener("SupplyBoxTapBonus", this.SupplyBoxTapBonus);
	}

	private void OnEnable()
	{
		// Each time the page is enabled, the close button is hidden and a 20-second fallback is
		// scheduled. The block is then lifted even if not every reward gets tapped.
		this.ShowCloseBtn = false;
		Invoke("ReleaseBlock", 20f);
	}

	private void OnDisable()
	{
		// Cancels the pending fallback. The next enable schedules a fresh one.
		CancelInvoke("ReleaseBlock");
	}

	public override void OnCreate(PageData data)
	{
	}

	public override void OnBringIn(PageData param)
	{
		base.OnBringIn(param);
		// title and bonusList are read from the PageData by key and cast. SetLayout needs the new
		// list's Count, so the list is assigned before either call.
		Title = (string)param["title"];
		bonusList = (List<SupplyBoxObject>)param["bonusList"];
		SetLayout(bonusList.Count);
		ShowBonusList();
	}

	/// <summary>
	/// Picks one of four preset layouts from the reward count, applies its background size, cell
	/// size and column count, then repositions the grid. Counts above 6 use layout 8, 5 to 6 use 6,
	/// 3 to 4 use 4, and 2 or fewer, including zero, use 2. There is no upper cap, so 10 rewards
	/// still use layout 8. Example: 5 rewards pick layout 6, which gives a 1146x1036 background,
	/// 350x376 cells and 3 per line, so the grid shows a row of 3 and a row of 2.
	/// </summary>
	private void SetLayout(int rwdItemNum)
	{
		Dictionary<int, Vector2> bgSizeDic = new Dictionary<int, Vector2>
		{
			{
				8,
				new Vector2(1496f, 1036f)
			},
			{
				6,
				new Vector2(1146f, 1036f)
			},
			{
				4,
				new Vector2(1496f, 724f)
			},
			{
				2,
				new Vector2(1050f, 750f)
			}
		};
		Dictionary<int, Vector2> cellSizeDic = new Dictionary<int, Vector2>
		{
			{
				8,
				new Vector2(350f, 376f)
			},
			{
				6,
				new Vector2(350f, 376f)
			},
			{
				4,
				new Vector2(350f, 376f)
			},
			{
				2,
				new Vector2(420f, 376f)
			}
		};
		Dictionary<int, int> maxPerLineDic = new Dictionary<int, int>
		{
			{
				8,
				4
			},
			{
				6,
				3
			},
			{
				4,
				4
			},
			{
				2,
				3
			}
		};
		int layoutNum = 8;
		if (rwdItemNum > 6)
		{
			layoutNum = 8;
		}
		else if (rwdItemNum > 4)
		{
			layoutNum = 6;
		}
		else if (rwdItemNum > 2)
		{
			layoutNum = 4;
		}
		else
		{
			layoutNum = 2;
		}
		Vector2 bgSize = bgSizeDic[layoutNum];
		// The tables store floats, and the sprite takes ints, so the values are truncated. All
		// table values are whole numbers, so nothing is lost.
		sprite_background.width = (int)bgSize.x;
		sprite_background.height = (int)bgSize.y;
		Vector2 cellSize = cellSizeDic[layoutNum];
		bonusGrid.cellWidth = cellSize.x;
		bonusGrid.cellHeight = cellSize.y;
		int maxPerLine = maxPerLineDic[layoutNum];
		bonusGrid.maxPerLine = maxPerLine;
		// Reposition lays out the grid's existing children with the new cell size and column
		// count.
		bonusGrid.Reposition();
	}

	/// <summary>
	/// Handles tap messages. Each new name is recorded, and the block is released when the distinct
	/// count equals the reward count. A repeated name is ignored, so tapping one reward twice never
	/// counts as two. If two rewards send the same name, the count stays below the list size and
	/// only the 20-second timer releases the block.
	/// </summary>
	private void SupplyBoxTapBonus(string bonusItemName)
	{
		if (!bonusTapedList.Contains(bonusItemName))
		{
			bonusTapedList.Add(bonusItemName);
			if (bonusTapedList.Count == bonusList.Count)
			{
				ReleaseBlock();
			}
		}
	}

	public void ClickClose()
	{
		Hide();
	}

	/// <summary>
	/// Shows the close button and sets the page's block UI option to false.
	/// </summary>
	private void ReleaseBlock()
	{
		ShowCloseBtn = true;
		SetUIOption(PageData.Hash("block", false));
	}

	/// <summary>
	/// Clears the tap record and the Bonus collection, then creates one SupplyBonusItem per reward
	/// in list order. Each item first gets defaults: icon at scale 1, bonus texture at scale 0, no
	/// rotation, no grade, white glow and the reward's amount. The switch on mainClass then
	/// overrides what that class needs. A class with no case, or a Pay reward with any other
	/// objectID, keeps the defaults.
	/// </summary>
	protected void ShowBonusList()
	{
		// Clearing here means taps from an earlier showing never count toward this one.
		bonusTapedList.Clear();
		Bonus.Clear();
		if (bonusList.Count > 0)
		{
			for (int i = 0; i < bonusList.Count; i++)
			{
				SupplyBoxObject supplyBoxObject = bonusList[i];
				SupplyBonusItem supplyBonusItem = new SupplyBonusItem();
				Bonus.Add(supplyBonusItem);
				supplyBonusItem.IconScale = new Vector3(1f, 1f, 1f);
				supplyBonusItem.IconAngle = new Vector3(0f, 0f, 0f);
				supplyBonusItem.BonusScale = new Vector3(0f, 0f, 0f);
				supplyBonusItem.BonusAngle = new Vector3(0f, 0f, 0f);
				supplyBonusItem.ShowGrade = false;
				supplyBonusItem.GlowIcon = "Glow_White";
				supplyBonusItem.BonusAmount = supplyBoxObject.amout;
				switch (supplyBoxObject.mainClass)
				{
				case SupplyBox_Market_Class.Pay:
					// Gold is drawn as a texture instead of a sprite. The icon is emptied and
					// scaled to zero, and the bonus texture is scaled to one.
					if (supplyBoxObject.objectID == "Gold")
					{
						supplyBonusItem.Icon = string.Empty;
						supplyBonusItem.IconScale = Vector3.zero;
						supplyBonusItem.BonusScale = Vector3.one;
						supplyBonusItem.BonusTexture = "Texture/11_IAP/Icon_GoldPile_1";
						supplyBonusItem.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Gold");
					}
					else if (supplyBoxObject.objectID == "Diammond")
					{
						// This branch uses the diamond cost sprite enlarged to 1.8. The bonus
						// texture stays at its default zero scale.
						supplyBonusItem.Icon = UIDataUtils.GetCostSprite(CostType.diamond);
						supplyBonusItem.IconScale = new Vector3(1.8f, 1.8f, 1.8f);
						supplyBonusItem.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Diamond");
					}
					break;
				case SupplyBox_Market_Class.CAD:
				{
					// Blueprints hide the icon and show a grade instead. The plane's category sets
					// both the grade sprite and its color, and the blueprint texture comes from
					// the plane code manager.
					supplyBonusItem.IconScale = Vector3.zero;
					supplyBonusItem.Icon = string.Empty;
					supplyBonusItem.ShowGrade = true;
					PlaneEtcInfo planeEtcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(supplyBoxObject.objectID);
					supplyBonusItem.Grade = UIDataUtils.GetBlueprintCategoryIcon(planeEtcInfo.Category);
					supplyBonusItem.CategoryColor = UIDataUtils.GetBlueprintCategoryIconColor(planeEtcInfo.Category);
					supplyBonusItem.ItemName = LocalizeUtils.GetPlaneShortName(supplyBoxObject.objectID);
					supplyBonusItem.CADIcon = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneBlueprintTexture(supplyBoxObject.objectID);
					break;
				}
				case SupplyBox_Market_Class.Cannon:
					supplyBonusItem.Icon = string.Empty;
					supplyBonusItem.IconScale = Vector3.zero;
					// Weapon images load from "Texture/Weapons/" plus the sprite name for the
					// objectID, tilted 65 on z and shrunk to 0.55. The Missile case below repeats
					// these steps exactly.
					supplyBonusItem.BonusTexture = "Texture/Weapons/" + UIDataUtils.GetWeaponSprite(supplyBoxObject.objectID);
					supplyBonusItem.BonusAngle = new Vector3(0f, 0f, 65f);
					supplyBonusItem.BonusScale = new Vector3(0.55f, 0.55f, 0.55f);
					supplyBonusItem.ItemName = LocalizeUtils.GetWeaponName(supplyBoxObject.objectID);
					break;
				case SupplyBox_Market_Class.Missile:
					supplyBonusItem.Icon = string.Empty;
					supplyBonusItem.IconScale = Vector3.zero;
					supplyBonusItem.BonusTexture = "Texture/Weapons/" + UIDataUtils.GetWeaponSprite(supplyBoxObject.objectID);
					supplyBonusItem.BonusAngle = new Vector3(0f, 0f, 65f);
					supplyBonusItem.BonusScale = new Vector3(0.55f, 0.55f, 0.55f);
					supplyBonusItem.ItemName = LocalizeUtils.GetWeaponName(supplyBoxObject.objectID);
					break;
				case SupplyBox_Market_Class.P:
				{
					// objectID must be a member name of CostType. Otherwise Enum.Parse throws
					// ArgumentException, which leaves ShowBonusList and keeps every later reward
					// out of Bonus.
					CostType costType = (CostType)(int)System.Enum.Parse(typeof(CostType), supplyBoxObject.objectID);
					supplyBonusItem.Icon = UIDataUtils.GetCostSprite(costType);
					supplyBonusItem.IconScale = new Vector3(1.5f, 1.5f, 1.5f);
					supplyBonusItem.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CostName_" + supplyBoxObject.objectID);
					break;
				}
				case SupplyBox_Market_Class.R:
				{
					CostType costType = (CostType)(int)System.Enum.Parse(typeof(CostType), supplyBoxObject.objectID);
					supplyBonusItem.Icon = UIDataUtils.GetCostSprite(costType);
					supplyBonusItem.IconScale = new Vector3(1.5f, 1.5f, 1.5f);
					supplyBonusItem.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CostName_" + supplyBoxObject.objectID);
					break;
				}
				case SupplyBox_Market_Class.T:
				{
					// Parses objectID the same way as P and R, but the icon stays at scale 1 and
					// the name comes from the fixed key "RawMat_T1" rather than from objectID.
					CostType costType = (CostType)(int)System.Enum.Parse(typeof(CostType), supplyBoxObject.objectID);
					supplyBonusItem.Icon = UIDataUtils.GetCostSprite(costType);
					supplyBonusItem.IconScale = new Vector3(1f, 1f, 1f);
					supplyBonusItem.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("RawMat_T1");
					break;
				}
				}
			}
		}
	}
}
