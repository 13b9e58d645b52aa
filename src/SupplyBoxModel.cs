/*
 * Extends CommonModel with one bound LeftTime string, which SupplyBoxPageLogic clears to empty in
 * InitPage.
 */
using EZData;

public class SupplyBoxModel : CommonModel
{
	private readonly Property<string> _privateLeftTimeProperty = new Property<string>();

	public Property<string> LeftTimeProperty
	{
		get
		{
			return this._privateLeftTimeProperty;
		}
	}

	public string LeftTime
	{
		get
		{
			return LeftTimeProperty.GetValue();
		}
		set
		{
			LeftTimeProperty.SetValue(value);
		}
	}
}
