/*
 * Describes one login bonus event: its time window and, for each reward kind, a range read as x to
 * y. GetRandomBonus turns the ranges into a reward list using a Random built from the given seed,
 * so the same seed yields the same rewards as long as the sequence of draws is unchanged. Gold and
 * diamond are always included. At most one extra reward is chosen from the cannon, missile, parts
 * and chip kinds whose ranges are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LoginBonusCfgItem
{
    public int id;
    public string tag;
    public double startTime;
    public double endTime;
    //金币
    public Vector2 gold;
    //钻石
    public Vector2 diamond;

    //炮弹
    public Vector2 cannonNum;
    //导弹
    public Vector2 missileNum;
    public Vector2 chipNum;
    //配件
    public Vector2 partsNum;

    public LoginBonusCfgItem()
    {

    }


    //判断该活动是否有效（及活动是否在当前时间范文内）
    public bool IsActive(double timeNow)
    {
        return (this.startTime < timeNow && timeNow < this.endTime);
    }

    public List<LoginBonusInfo> GetRandomBonus(int randomSeed)
    {
        var rng = new System.Random(randomSeed);

        //随机获取的奖励物品
        List<LoginBonusInfo> rewardList = new List<LoginBonusInfo>();

        LoginBonusInfo goldInfo = new LoginBonusInfo();
        goldInfo.bonusCategory = LoginBonusCategory.Money;
        // Random.Next excludes its upper bound, and the float range is truncated to int, so a gold
        // range of 100~200 yields 100 to 199. Equal bounds return that value, and a lower bound
        // above the upper one throws.
        goldInfo.num = rng.Next((int)gold.x,(int)gold.y);
        goldInfo.hash = "gold";

        LoginBonusInfo diamondInfo = new LoginBonusInfo();
        diamondInfo.bonusCategory = LoginBonusCategory.Money;
        diamondInfo.num = rng.Next((int)diamond.x ,(int)diamond.y );
        diamondInfo.hash = "diamond";

        rewardList.Add(goldInfo);
        rewardList.Add(diamondInfo);

        //随机获取1个比较宝贵的物品
        List<LoginBonusInfo> valueableRewardList = new List<LoginBonusInfo>();
        //随机项内容配置缺省的情况下，则不会添加

        if (cannonNum.y > 0)
        {
			// Each enabled kind makes two draws, first the amount and then the subtype. Adding,
			// removing or reordering draws changes what existing seeds produce.
			string[] cannonSubTypeArray = new string[]{ "C2","C3","C4","C5"};
            LoginBonusInfo cannonBonus = new LoginBonusInfo();
            cannonBonus.bonusCategory = LoginBonusCategory.Cannon;
            cannonBonus.num = rng.Next((int)cannonNum.x,(int)cannonNum.y);
			cannonBonus.hash = cannonSubTypeArray[rng.Next(0,cannonSubTypeArray.Length)];
            // A kind whose rolled amount is 0 is left out of the pick, e.g. a range of 0~3 can
            // roll 0.
            if (cannonBonus.num > 0)
            {
                valueableRewardList.Add(cannonBonus);
            }           
        }

        if (missileNum.y > 0)
        {
			string[] missileSubTypeArray = new string[]{ "M2","M3","M4","M5"};
			LoginBonusInfo missileBonus = new LoginBonusInfo();
            missileBonus.bonusCategory = LoginBonusCategory.Missile;
            missileBonus.num = rng.Next((int)missileNum.x,(int)missileNum.y);
			missileBonus.hash = missileSubTypeArray[rng.Next(0,missileSubTypeArray.Length)];
            if (missileBonus.num > 0)
            {
                valueableRewardList.Add(missileBonus);
            }
        }
		if (partsNum.y > 0)
		{
			string[] equipSubTypeArray = new string[]{ "P1","P2","P3","P4","P5","P6"};
			LoginBonusInfo partsBonus = new LoginBonusInfo();
			partsBonus.bonusCategory = LoginBonusCategory.Parts;
			partsBonus.num = rng.Next((int)partsNum.x,(int)partsNum.y);
			partsBonus.hash = equipSubTypeArray[rng.Next(0,equipSubTypeArray.Length)];
			if (partsBonus.num > 0)
			{
				valueableRewardList.Add(partsBonus);
			}
		}
        if (chipNum.y > 0)
        {
            LoginBonusInfo chipBonus = new LoginBonusInfo();
            chipBonus.bonusCategory = LoginBonusCategory.Chip;
            chipBonus.num = rng.Next((int)chipNum.x,(int)chipNum.y);
			chipBonus.hash = "T1";
			if(chipBonus.num > 0){
				valueableRewardList.Add(chipBonus);

			}
        }
        // One candidate is picked uniformly. When no kind is enabled or all of them rolled 0, only
        // gold and diamond are returned.
        if (valueableRewardList.Count > 0)
        {
            rewardList.Add(valueableRewardList[rng.Next(0, valueableRewardList.Count)]);
        }
        return rewardList;
    }

    public override string ToString()
    {
        return string.Format("[LoginBonusCfgItem: id={0}, tag={1}, startTime={2}, endTime={3}, gold={4}, diamond={5}, cannonNum={6}, missileNum={7}, chipNum={8}, partsNum={9}]", id, tag, startTime, endTime, gold, diamond, cannonNum, missileNum, chipNum, partsNum);
    }
}
