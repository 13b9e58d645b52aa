/*
 * Share page that previews a texture passed in page data, lets the player type a message, and
 * posts the image through FBHelper. While a post is in flight, inPost blocks repeat clicks and a
 * blocking MaskPage is shown. The callback removes the mask, clears inPost and shows a success or
 * failure dialog. HasShared reflects whether UserProfile already records a share, and a success
 * while none is recorded sends SharedPlaneSuccess.
 */
using UnityEngine;

public class SharePageLogic : BasePage
{
    public UIInput input;
    public UITexture texture;
    /// <summary>
    /// True from the start of a post until its callback runs.
    /// </summary>
    private bool inPost;

    private readonly EZData.Property<bool> _privateHasSharedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasSharedProperty
    {
        get
        {
            return _privateHasSharedProperty;
        }
    }
    public bool HasShared
    {
        get
        {
            return HasSharedProperty.GetValue();
        }
        set
        {
            HasSharedProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
    public EZData.Property<int> CountProperty
    {
        get
        {
            return _privateCountProperty;
        }
    }
    public int Count
    {
        get
        {
            return CountProperty.GetValue();
        }
        set
        {
            CountProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateShareIconProperty = new EZData.Property<string>();
    public EZData.Property<string> ShareIconProperty
    {
        get
        {
            return _privateShareIconProperty;
        }
    }
    public string ShareIcon
    {
        get
        {
            return ShareIconProperty.GetValue();
        }
        set
        {
            ShareIconProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateTextVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> TextVisibleProperty
    {
        get
        {
            return _privateTextVisibleProperty;
        }
    }
    public bool TextVisible
    {
        get
        {
            return TextVisibleProperty.GetValue();
        }
        set
        {
            TextVisibleProperty.SetValue(value);
        }
    }

    public override void OnCreate(PageData param)
    {
        TextVisible = true;
        input.defaultText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WriteAMessage");
        ShareIcon = "Icon_FB";
        Count = DataMgrSingleton<UtilArgs>.Inst.sharePlaneReward;
    }

    public override void OnBringIn(PageData param)
    {
        // Any nonzero SharedPlane counts as already shared.
        HasShared = UserProfile.inst.SharedPlane != 0;
        input.value = string.Empty;
        // The texture key is optional; without it, the preview texture is left as it was.
        if (param.ContainsKey("texture"))
        {
            var tex = (Texture2D)param["texture"];
            texture.mainTexture = tex;
        }
    }

    public override void OnFinishDismiss(PageData param)
    {
        texture.mainTexture = null;
        // The preview is cleared first, so it no longer holds the texture when UnloadUnusedAssets
        // runs.
        Resources.UnloadUnusedAssets();
    }

    public void ClickClose()
    {
        if (data.ContainsKey("texture"))
        {
            // Removing the key means a later ClickShare finds no texture to post.
            data.Remove("texture");
        }
        Hide();
    }

    public void ClickShare()
    {
        if (inPost)
            return;
        MyDebug.Debug.Log("ClickShare");

        if (data.ContainsKey("texture"))
        {
            var tex = (Texture2D)data["texture"];
            // The texture is encoded as JPEG bytes before posting.
            byte[] pngData = tex.EncodeToJPG();
            inPost = true;
            MonoSingleton<PageController>.inst.ShowPopPage("MaskPage", PageData.Hash("depth", 1000, "block", true));
            Singleton<FBHelper>.inst.PostImage(pngData, input.value, (success, result) =>
            {
                MonoSingleton<PageController>.inst.HidePage("MaskPage");
                inPost = false;
                if (success)
                {
                    // Checked inside the callback, so the request is sent only while SharedPlane
                    // is still 0.
                    if (UserProfile.inst.SharedPlane == 0)
                    {
                        MonoSingleton<Client>.inst.Request("SharedPlaneSuccess");
                    }
                    DialogPage.Show("Info", "PostSuccess", "OK");
                }
                else
                    DialogPage.Show("Error", "PostFail", "OK");
            });
        }

        // Runs right after the post starts rather than in its callback, so the page closes and the
        // texture key is removed while the upload is pending. It also runs when there is no
        // texture to post.
        ClickClose();
    }
}
