/*
 * Confirmation dialog that also shows a team name and avatar. Base dialog setup runs first, then
 * both team values are read raw from the page data, which must contain them as strings.
 */
using UnityEngine;
public class InTeamConfirmDialogPage : DialogPage
{
	#region UI Element Objects

	#endregion

	#region Property
	private readonly EZData.Property<string> _privateTeamNameProperty = new EZData.Property<string>();
	public EZData.Property<string> TeamNameProperty { get { return _privateTeamNameProperty; } }
	public string TeamName
	{
		get {	return TeamNameProperty.GetValue(); }
		set {TeamNameProperty.SetValue(value);}
	}

	private readonly EZData.Property<string> _privateTeamAvatarProperty = new EZData.Property<string>();
	public EZData.Property<string> TeamAvatarProperty { get { return _privateTeamAvatarProperty; } }
	public string TeamAvatar
	{
		get {	return TeamAvatarProperty.GetValue(); }
		set {TeamAvatarProperty.SetValue(value);}
	}
	#endregion

    #region life cycle management

    public override void OnBringIn(PageData data)
	{
		base.OnBringIn(data);
		// Unlike the dialog texts, these values are not passed through LanguageManager.
		TeamAvatar = (string) data["teamAvatar"];
		TeamName = (string) data["teamName"];
	}

    #endregion 

}
