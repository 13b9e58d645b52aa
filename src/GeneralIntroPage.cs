/*
 * MonoBehaviour context exposing three bindable strings, a title, an intro text and a hint, which
 * RefreshPage sets together.
 */
using EZData;

public class GeneralIntroPage : MonoBehaviourContext
{
    readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    readonly Property<string> _privateIntroProperty = new Property<string>();

    public Property<string> IntroProperty
    {
        get { return _privateIntroProperty; }
    }

    public string Intro
    {
        get { return IntroProperty.GetValue(); }
        set { IntroProperty.SetValue(value); }
    }

    readonly Property<string> _privateHintProperty = new Property<string>();

    public Property<string> HintProperty
    {
        get { return _privateHintProperty; }
    }

    public string Hint
    {
        get { return HintProperty.GetValue(); }
        set { HintProperty.SetValue(value); }
    }

    /// <summary>
    /// Each argument is stored as given, including null. There is no partial update, so a caller
    /// that wants to keep a value must pass it again.
    /// </summary>
    public void RefreshPage(string title, string intro, string hint)
    {
        Title = title;
        Intro = intro;
        Hint = hint;
    }

    /// <summary>
    /// Left empty: tapping confirm changes no state here.
    /// </summary>
    public void OnTapConfirm()
    {
    }
}
