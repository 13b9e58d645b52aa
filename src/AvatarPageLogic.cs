/*
 * Builds the avatar picker table of 45 cells and keeps each cell's selection in step with the
 * user's current avatar. The table is filled on creation and again on every UserProfileUpdate
 * message while the page is enabled.
 */
using System;
using System.Collections;
using EZData;
using MyDebug;
using UnityEngine;

public class AvatarPageLogic : SubPage
{
	private readonly EZData.Collection<AvatarItemModel> _privateTable = new EZData.Collection<AvatarItemModel>(false);
    public UITable table;
    public UIScrollView scrollView;

    public EZData.Collection<AvatarItemModel> Table
	{
		get
		{
			return this._privateTable;
		}
	}
	public override void OnCreate(PageData data)
	{
		this.UpdateAvatar();
        this.table.repositionNow = true;
	}
	private void Start()
	{
		// The coroutine is started by its name, so the string must match the method name exactly.
		base.StartCoroutine("AdjusScrollView");
	}
	private void OnEnable()
	{
		// Pairs with OnDisable. The removal matches because delegates with the same target and
		// method compare equal.
		Messenger.AddListener("UserProfileUpdate", new Callback(this.UpdateAvatar));
	}
	private void OnDisable()
	{
		Messenger.RemoveListener("UserProfileUpdate", new Callback(this.UpdateAvatar));
	}
	private IEnumerator AdjusScrollView()
	{
        // Waits for the end of the frame so the table has laid itself out before the scroll view
        // is clamped to its content.
        yield return Yielders.EndOfFrame;
        scrollView.RestrictWithinBounds(true);
    }
    private void UpdateAvatar()
	{
        // Existing cells are reused and missing ones are added, so repeated calls keep the count
        // at 45 instead of growing it.
        for (var i = 0; i < 45; i++)
		{
            AvatarItemModel itemModel;
			if (Table.Count > i)
			{
                itemModel = Table.GetItem(i);
			}else
			{
                itemModel = new AvatarItemModel();
                Table.Add(itemModel);
			}

            // Cell i shows avatar i + 1, so avatar numbers run from 1 to 45.
            var avatar = i + 1;
            itemModel.Index = avatar.ToString();
            itemModel.ItemSpriteName = UIDataUtils.GetAvatarSprite(avatar);
			if (itemModel.Index == UserProfile.inst.UserAvatar)
			{
				itemModel.Selected = true;
			}else
			{
				itemModel.Selected = false;
			}
		}
	}

}
