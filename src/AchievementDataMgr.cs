using System.Collections.Generic;
using MiniJSON;

//成就条件
public enum AchievementUnlockType
{
    None,
	KillAmount,//达成杀敌数
    KillBaseOffence,
	KillResource,//击杀银行
    Destory,  //摧毁银行
	HurtBase,//碰壁
    Magic_hurt_amount,//魔法攻击伤害
    Summon_hurt_amount,//召唤物伤害
    recommand,//推荐次数
    redPackage,//领取红包次数
    itemBought,//购买道具
    timesLongest,//最长时间
    timeFire,//使用火把时间统计
    timeDrag,//使用拖把时间统计
    timeAddSpeed,//使用使精神起效的时间统计
    timeAddSpeedDragAndFire,//拖火结合起效时间统计
    timeNoneEffect,//给敌人施加负面效果时间统计
    CompleBossTeach,//完成BOOS教学
    BossKill,//击杀BOSS
    BossKillGoldDealer,//击杀金钻商人
    AccountantKill,//击杀会计
    ServiceKill,//客服击杀
    lifeLost,//伤害生命值统计
    endlessWeatherSelect,//无限模式下选择某种天气
    leastLostWave,//某波结束时没有损失生命值
    enemyBomb,//哇哈哈死在地雷
    hitByBullet,//被火枪死亡
}

public class Achievement
{
	public string id;
	public AchievementUnlockType type;
	public int condition;
	public int reward;
}

public class AchievementDataMgr : DataMgrSingleton<AchievementDataMgr>
{
	Dictionary<AchievementUnlockType, List<Achievement>> achievementData = new Dictionary<AchievementUnlockType, List<Achievement>> (21);

	protected override void LoadConfig()
	{
		string content = ConfigDataHelper.ReadFileContent ("achievementData");

		var dict = Json.Deserialize(content) as Dictionary<string, object>;
		if(dict != null)
		{
			achievementData.Clear ();
			foreach (var item in dict)
			{
				Achievement achievement = new Achievement ();
				achievement.id = item.Key;

				var data = item.Value as Dictionary<string, object>;
				achievement.type = (AchievementUnlockType)(System.Enum.Parse (typeof(AchievementUnlockType), data["type"].ToString()));
				achievement.condition = int.Parse (data ["condition"].ToString ());
				achievement.reward = int.Parse (data ["reward"].ToString ());

				if (achievementData.ContainsKey (achievement.type))
				{
					achievementData [achievement.type].Add (achievement);
				}
				else
				{
					achievementData.Add (achievement.type, new List<Achievement>(3){achievement});
				}
			}
		}
	}

	public Dictionary<AchievementUnlockType, List<Achievement>> GetAchievementData()
	{
		return achievementData;
	}

	public Achievement GetAchievement(string id)
	{
		foreach (var item in achievementData)
		{
			foreach (var achievement in item.Value)
			{
				if (achievement.id == id)
					return achievement;
			}
		}

		return null;
	}
}
