/*
 * Adds a bindable kills text to the team member item, using the same Property wrapper pattern.
 */
using EZData;
public class TeamChestMemberItem : TeamMemberItem
{
	private readonly Property<string> _privateKillsProperty = new Property<string>();
	
	public Property<string> KillsProperty
	{
		get { return _privateKillsProperty; }
	}
	
	public string Kills
	{
		get
		{
			return KillsProperty.GetValue();
		}
		set
		{
			KillsProperty.SetValue(value);
		}
	}
}
