/*
 * Popup that shows a single integer reward, taken from the page data at bring-in.
 */
using EZData;

public class ReceiveAwardPage : DialogPage
{
	private readonly EZData.Property<int> _privateAwardProperty = new EZData.Property<int>();
	public EZData.Property<int> AwardProperty
	{
		get
		{
			return this._privateAwardProperty;
		}
	}

	public int Award
	{
		get
		{
			return this.AwardProperty.GetValue();
		}
		set
		{
			this.AwardProperty.SetValue(value);
		}
	}
	public override void OnBringIn(PageData param)
	{
		base.OnBringIn(param);
		// The caller must pass an int under "reward", or the unboxing cast fails.
		this.Award = (int)param["reward"];
	}
}
