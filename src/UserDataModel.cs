/*
 * Holds the player's avatar, alias, level, experience progress, diamonds, gold and VS points as
 * bindable properties on a shared singleton, so views can display them. UpdateData copies the
 * current values from UserProfile, and the properties change only when it is called.
 */
using EZData;
using UnityEngine;

public class UserDataModel : Singleton<UserDataModel>
{
    /// <summary>
    /// Each value is a readonly Property with a plain get/set wrapper; views bind to the Property
    /// object while code uses the wrapper, whose setter goes through SetValue.
    /// </summary>
    readonly Property<string> _privateUserAvatarProperty = new Property<string>();
    public Property<string> UserAvatarProperty
    {
        get { return _privateUserAvatarProperty; }
    }
    public string UserAvatar
    {
        get { return UserAvatarProperty.GetValue(); }
        set { UserAvatarProperty.SetValue( value ); }
    }


    readonly Property<string> _privateUserAliasProperty = new Property<string>();
    public Property<string> UserAliasProperty
    {
        get { return _privateUserAliasProperty; }
    }
    public string UserAlias
    {
        get { return UserAliasProperty.GetValue(); }
        set { UserAliasProperty.SetValue( value ); }
    }


    readonly Property<int> _privateLevelProperty = new Property<int>();
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue( value ); }
    }


    readonly Property<float> _privateExpProgressProperty = new Property<float>();
    public Property<float> ExpProgressProperty
    {
        get { return _privateExpProgressProperty; }
    }
    public float ExpProgress
    {
        get { return ExpProgressProperty.GetValue(); }
        set { ExpProgressProperty.SetValue( value ); }
    }


    readonly Property<int> _privateDiamondProperty = new Property<int>();
    public Property<int> DiamondProperty
    {
        get { return _privateDiamondProperty; }
    }
    public int Diamond
    {
        get { return DiamondProperty.GetValue(); }
        set { DiamondProperty.SetValue( value ); }
    }


    readonly Property<int> _privateGoldProperty = new Property<int>();
    public Property<int> GoldProperty
    {
        get { return _privateGoldProperty; }
    }
    public int Gold
    {
        get { return GoldProperty.GetValue(); }
        set { GoldProperty.SetValue( value ); }
    }

    readonly Property<int> _privateVSPointProperty = new Property<int>();
    public Property<int> VSPointProperty
    {
        get { return _privateVSPointProperty; }
    }
    public int VSPoint
    {
        get { return VSPointProperty.GetValue(); }
        set { VSPointProperty.SetValue( value ); }
    }

    /// <summary>
    /// Writes through UserDataModel.inst rather than this, so the shared instance is updated
    /// whichever instance the call is made on. The avatar is stored as the string from
    /// UIDataUtils.GetAvatarSprite, not the raw profile value.
    /// </summary>
    public void UpdateData()
    {
        UserDataModel.inst.UserAvatar = UIDataUtils.GetAvatarSprite( UserProfile.inst.UserAvatar );
        UserDataModel.inst.UserAlias = UserProfile.inst.UserAlias;
        UserDataModel.inst.Level = UserProfile.inst.Level;
        UserDataModel.inst.ExpProgress = UserProfile.inst.ExpProgress;
        UserDataModel.inst.VSPoint = UserProfile.inst.VSPoint;
        UserDataModel.inst.Gold = UserProfile.inst.Gold;
        UserDataModel.inst.Diamond = UserProfile.inst.Diamond;
    }
}
