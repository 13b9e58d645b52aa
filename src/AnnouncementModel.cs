/*
 * Holds the bindable data for the announcement popup: its text and reward fields. Both button
 * handlers only clear the shared AnnouncementManager.ShowAnnouncement flag, so whatever reads that
 * flag stops showing the popup.
 */
using EZData;

public class AnnouncementModel : CommonModel
{
	/// <summary>
	/// Each private EZData property is exposed twice: once as the property object that the view
	/// binds to, and once as a plain value wrapper that reads and writes through it.
	/// </summary>
	private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateIsRewardDiamondProperty = new EZData.Property<bool>();
	private readonly EZData.Property<int> _privateRewardNumProperty = new EZData.Property<int>();
	public EZData.Property<string> InfoProperty
	{
		get
		{
			return this._privateInfoProperty;
		}
	}

	public string Info
	{
		get
		{
			return this.InfoProperty.GetValue();
		}
		set
		{
			this.InfoProperty.SetValue(value);
		}
	}
	public EZData.Property<bool> IsRewardDiamondProperty
	{
		get
		{
			return this._privateIsRewardDiamondProperty;
		}
	}

	public bool IsRewardDiamond
	{
		get
		{
			return this.IsRewardDiamondProperty.GetValue();
		}
		set
		{
			this.IsRewardDiamondProperty.SetValue(value);
		}
	}
	public EZData.Property<int> RewardNumProperty
	{
		get
		{
			return this._privateRewardNumProperty;
		}
	}

	public int RewardNum
	{
		get
		{
			return this.RewardNumProperty.GetValue();
		}
		set
		{
			this.RewardNumProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Receive and OK behave the same here; neither grants a reward.
	/// </summary>
	public void ClickReceive()
	{
		Singleton<AnnouncementManager>.inst.ShowAnnouncement = false;
	}
	public void ClickOK()
	{
		Singleton<AnnouncementManager>.inst.ShowAnnouncement = false;
	}
}
