/*
 * Picks which sprites a bullet object shows for a given cannon code. BindCannon looks the code up
 * in two static tables, gives the same bullet sprite to both bullet renderers, and gives a muzzle
 * ring sprite to the head renderer. The tables are shared by every instance and are filled by the
 * first Awake, so BindCannon must run after at least one Awake. A code missing from a table falls
 * back to index 0, and an index past the end of the assigned sprite array falls back to its first
 * element.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletDisplay : MonoBehaviour
{
    /// <summary>
    /// 炮口精灵
    /// </summary>
    public SpriteRenderer headRenderer;
    /// <summary>
    /// 铳弹精灵渲染
    /// </summary>
    public SpriteRenderer bulletRenderer1;
    public SpriteRenderer bulletRenderer2;
    /// <summary>
    /// 炮口精灵 要换的
    /// </summary>
    public Sprite[] ringsSprite;
    /// <summary>
    /// 铳弹精灵  要换的
    /// </summary>
    public Sprite[] bulletSprite;

    /// <summary>
    /// 炮口与精灵索引
    /// </summary>
    private static Dictionary<string, int> ringSpriteDic = null;

    /// <summary>
    /// 炮弹精灵索引
    /// </summary>
    private static Dictionary<string, int> cannonSpriteDic;

    void Awake()
    {
        if (ringSpriteDic == null)
        {
            ringSpriteDic = new Dictionary<string, int>();
            ringSpriteDic.Add("AGUN", 0);
            ringSpriteDic.Add("BGUN", 1);
            ringSpriteDic.Add("CGUN", 1);
            ringSpriteDic.Add("DGUN", 2);
            ringSpriteDic.Add("EGUN", 2);
        }
        if (cannonSpriteDic == null)
        {
            cannonSpriteDic = new Dictionary<string, int>();
            cannonSpriteDic.Add("AGUN", 0);
            cannonSpriteDic.Add("BGUN", 1);
            cannonSpriteDic.Add("CGUN", 1);
            cannonSpriteDic.Add("DGUN", 2);
            cannonSpriteDic.Add("EGUN", 2);
        }
    }

    public void BindCannon(string cannonCode)
    {
        // 设置子弹精灵
        Sprite cannonSprite = GetCannonSprite(cannonCode);
        // Both bullet renderers get the same sprite, and a null result from the lookup clears
        // them.
        if (bulletRenderer1 != null)
        {
            bulletRenderer1.sprite = cannonSprite;
        }

        if (bulletRenderer2 != null)
        {
            bulletRenderer2.sprite = cannonSprite;
        }

        // 设置炮口精灵
        if (headRenderer != null)
        {
            Sprite ringSprite = GetRingSprite(cannonCode);
            headRenderer.sprite = ringSprite;
        }
    }

    /// <summary>
    /// 查找该炮口，找到应该使用的精灵
    /// </summary>
    /// <param name="cannonCode"></param>
    /// <returns></returns>
    private Sprite GetRingSprite(string cannonCode)
    {
        if (null != ringsSprite)
        {
            int result = 0;
            // Example: "DGUN" gives 2, but with a two-element ringsSprite 2 is not below 2, so the
            // first sprite is returned instead.
            if (!ringSpriteDic.TryGetValue(cannonCode, out result))
            {
                result = 0;
            }

            if (result < ringsSprite.Length)
            {
                return ringsSprite[result];
            }
            else
            {
                return ringsSprite[0];
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 查找该炮弹，找到应该使用的精灵
    /// </summary>
    /// <param name="cannonCode"></param>
    /// <returns></returns>
    private Sprite GetCannonSprite(string cannonCode)
    {
        if (null != bulletSprite)
        {
            int result = 0;
            // A code that is not in the table fails the lookup and is treated the same as "AGUN".
            if (!cannonSpriteDic.TryGetValue(cannonCode, out result))
            {
                result = 0; // 默认铳弹的精灵
            }

            if (result < bulletSprite.Length)
            {
                return bulletSprite[result];
            }
            else
            {
                return bulletSprite[0]; // 默认铳弹的精灵
            }
        }
        else
        {
            return null;
        }
    }
}
