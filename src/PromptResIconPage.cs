/*
 * Each bring-in plays one UIPromptResIconItem with the icon, amount and position taken from
 * PageData. The finish callback hides the page only when no item is still playing.
 */
using System;
using UnityEngine;

// 飘出的资源图标: 每次显示让一个空闲的图标飘起 (图标, 数量, 位置), 都飘完后关闭
public class PromptResIconPage : BasePage
{
    UIPromptResIconItem[] items;

    public override void OnCreate(PageData data)
    {
        // Items are gathered and initialised once, so OnBringIn assumes at least one item exists
        // and indexes items[0].
        items = GetComponentsInChildren<UIPromptResIconItem>();
        foreach (UIPromptResIconItem item in items)
        {
            item.Init();
        }
    }

    public override void OnBringIn(PageData data)
    {
        // If every item is busy, the first item is played again even though it is still playing.
        UIPromptResIconItem item = Array.Find(items, i => !i.IsPlaying()) ?? items[0];
        item.Play((string)data["resIcon"], (int)data["resAmount"], (Vector3)data["position"], () =>
        {
            if (!Array.Exists(items, i => i.IsPlaying()))
            {
                Hide();
            }
        });
    }
}
