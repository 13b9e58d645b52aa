/*
 * Holds the observable values that an EZData binding reads to draw the banner: hint text,
 * sub-hint, boss line, visibility and alpha. Each value lives in a readonly Property created with
 * the object. It is exposed both as the Property itself, for binding, and as a plain getter and
 * setter that go through GetValue and SetValue, so writes from code pass through the same
 * Property.
 */
using EZData;
public class InGameLabelItemContext : Context
{
    /// <summary>
    /// Readonly, so the Property that a binding gets from HintProperty is the same one the Hint
    /// setter writes to.
    /// </summary>
    private readonly Property<string> _privateHintProperty = new Property<string>();

    private readonly Property<bool> _privateVisableHintProperty = new Property<bool>();

    private readonly Property<float> _privateAlphaProperty = new Property<float>();
    private readonly Property<string> _privateBossTalkProperty = new Property<string>();
    private readonly Property<string> _privateSubHintProperty = new Property<string>();
    public Property<string> HintProperty
    {
		get
		{
			return this._privateHintProperty;
		}
    }
    public string Hint
    {
		get
		{
			return this.HintProperty.GetValue();
		}
		set
		{
			this.HintProperty.SetValue(value);
		}
    }
    public Property<bool> VisableHintProperty
    {
		get
		{
			return this._privateVisableHintProperty;
		}
    }
    public bool VisableHint
    {
		get
		{
			return this.VisableHintProperty.GetValue();
		}
		set
		{
			this.VisableHintProperty.SetValue(value);
		}
    }
    public Property<float> AlphaProperty
    {
		get
		{
			return this._privateAlphaProperty;
		}
    }
    public float Alpha
    {
		get
		{
			return this.AlphaProperty.GetValue();
		}
		set
		{
			this.AlphaProperty.SetValue(value);
		}
    }
    public Property<string> BossTalkProperty
    {
        get
        {
            return this._privateBossTalkProperty;
        }
    }
    public string BossTalk
    {
        get
        {
            return this.BossTalkProperty.GetValue();
        }
        set
        {
            this.BossTalkProperty.SetValue(value);
        }
    }
    public Property<string> SubHintProperty
    {
        get
        {
            return this._privateSubHintProperty;
        }
    }
    public string SubHint
    {
        get
        {
            return this.SubHintProperty.GetValue();
        }
        set
        {
            this.SubHintProperty.SetValue(value);
        }
    }
}
