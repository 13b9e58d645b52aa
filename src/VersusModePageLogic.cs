/*
 * Versus mode selection page with a bindable VersusModeModel. The model holds the title,
 * introduction, per-mode status, lock flags and lock hints for 1v1 and 2v2. VersusModePageLogic
 * creates the model in Awake and makes it both the page root and the view context. InitPage locks
 * or unlocks each mode by comparing the player level with a fixed requirement. The model's click
 * handlers ignore locked modes; otherwise they take a UserProfile snapshot and set the game mode
 * on BeforeGameInfo.
 */
using UnityEngine;
using DG.Tweening;

public class VersusModeModel : CommonModel
{
    private readonly EZData.Property<string> _privateIntroduceProperty = new EZData.Property<string>();
    public EZData.Property<string> IntroduceProperty
    {
        get
        {
            return _privateIntroduceProperty;
        }
    }
    public string Introduce
    {
        get
        {
            return IntroduceProperty.GetValue();
        }
        set
        {
            IntroduceProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateStatus1v1Property = new EZData.Property<string>();
    public EZData.Property<string> Status1v1Property
    {
        get
        {
            return _privateStatus1v1Property;
        }
    }
    public string Status1v1
    {
        get
        {
            return Status1v1Property.GetValue();
        }
        set
        {
            Status1v1Property.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateStatus2v2Property = new EZData.Property<string>();
    public EZData.Property<string> Status2v2Property
    {
        get
        {
            return _privateStatus2v2Property;
        }
    }
    public string Status2v2
    {
        get
        {
            return Status2v2Property.GetValue();
        }
        set
        {
            Status2v2Property.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateIsLocked1v1Property = new EZData.Property<bool>();
    public EZData.Property<bool> IsLocked1v1Property
    {
        get
        {
            return _privateIsLocked1v1Property;
        }
    }
    public bool IsLocked1v1
    {
        get
        {
            return IsLocked1v1Property.GetValue();
        }
        set
        {
            IsLocked1v1Property.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateIsLocked2v2Property = new EZData.Property<bool>();
    public EZData.Property<bool> IsLocked2v2Property
    {
        get
        {
            return _privateIsLocked2v2Property;
        }
    }
    public bool IsLocked2v2
    {
        get
        {
            return IsLocked2v2Property.GetValue();
        }
        set
        {
            IsLocked2v2Property.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLockHint1v1Property = new EZData.Property<string>();
    public EZData.Property<string> LockHint1v1Property
    {
        get
        {
            return _privateLockHint1v1Property;
        }
    }
    public string LockHint1v1
    {
        get
        {
            return LockHint1v1Property.GetValue();
        }
        set
        {
            LockHint1v1Property.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLockHint2v2Property = new EZData.Property<string>();
    public EZData.Property<string> LockHint2v2Property
    {
        get
        {
            return _privateLockHint2v2Property;
        }
    }
    public string LockHint2v2
    {
        get
        {
            return LockHint2v2Property.GetValue();
        }
        set
        {
            LockHint2v2Property.SetValue(value);
        }
    }

    public VersusModeModel()
    {
    }

    public void Click1V1()
    {
        if (!IsLocked1v1)
        {
            // For both modes, the snapshot is taken before the game mode is set.
            UserProfile.inst.TakeSnapshot();
            MonoSingleton<BeforeGameInfo>.inst.GameMode = GameModes.PHOTON_VER_1V1;
        }
    }

    public void Click2V2()
    {
        if (!IsLocked2v2)
        {
            UserProfile.inst.TakeSnapshot();
            MonoSingleton<BeforeGameInfo>.inst.GameMode = GameModes.PHOTON_VER_2V2;
        }
    }
}

public class VersusModePageLogic : CommonPage
{
    VersusModeModel modeModel;

    private void Awake()
    {
        modeModel = new VersusModeModel();
        // Assigned to root before SetContext, so the view binds to this model.
        root = modeModel;

        modeModel.Title = "Versus";
        modeModel.Introduce = "联机对战玩得好High,快试一下吧!";

        View.SetContext(root);
    }

    void OnEnable()
    {
        // The first InitPage is left to the page's own startup; on each later re-enable it runs
        // again, so the lock flags follow the current player level.
        if (started)
        {
            InitPage();
        }
    }

    void OnDisable()
    {
    }

    public override void InitPage()
    {
        int playerLevel = UserProfile.inst.Level;
        int requiredLevel1v1 = 1;
        // With these values, level 5 unlocks 1v1 (5 >= 1) but keeps 2v2 locked with the hint
        // "Level 10"; from level 10 both modes are open.
        int requiredLevel2v2 = 10;
        if (playerLevel < requiredLevel1v1)
        {
            // With a requirement of 1, this branch is taken only for levels below 1.
            modeModel.IsLocked1v1 = true;
            modeModel.LockHint1v1 = "Level " + requiredLevel1v1;
        }
        else
        {
            // The lock hint keeps its previous text when a mode unlocks; only the flag changes.
            modeModel.IsLocked1v1 = false;
        }
        if (playerLevel < requiredLevel2v2)
        {
            modeModel.IsLocked2v2 = true;
            modeModel.LockHint2v2 = "Level " + requiredLevel2v2;
        }
        else
        {
            modeModel.IsLocked2v2 = false;
        }
    }
}
