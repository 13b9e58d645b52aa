/*
 * Loads spawn data from the birthPoints JSON config and answers spawn queries. LoadConfig passes
 * the same text to three loaders, which build a list of raw points, player spawn settings keyed by
 * name and AI spawn settings keyed by name. Each loader clears its collection first, so a reload
 * replaces it. Game mode and terrain select a key, and the matching settings object computes the
 * point. The raw point list is the fallback whenever settings or nearby points are missing, and
 * AiBirthPointInfo calls back into the distance queries here using GameInfo's player position as
 * the base.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using CYBEVIO;

public class BirthPointMgr : DataMgrSingleton<BirthPointMgr>
{
    /// <summary>
    /// Index order follows the enumeration of the points object; several getters index this list
    /// directly and need it to be non-empty.
    /// </summary>
    List<Vector3> birthPointList = new List<Vector3>();
    Dictionary<string, PlayerBirthPointInfo> playerDic = new Dictionary<string, PlayerBirthPointInfo>();
    Dictionary<string, AiBirthPointInfo> aiDic = new Dictionary<string, AiBirthPointInfo>();

    public BirthPointMgr(){}

    protected override void LoadConfig()
    {
        string txt = ConfigDataHelper.ReadFileContent("birthPoints");
        this.LoadPoints(txt);
        this.LoadPlayer(txt);
        this.LoadAi(txt);
    }

    void LoadPoints(string txt)
    {
        birthPointList.Clear();
        Dictionary<string, object> dic = Json.Deserialize(txt) as Dictionary<string, object>;
        if (dic != null && dic.ContainsKey("points"))
        {
            Dictionary<string, object> points = dic["points"] as Dictionary<string, object>;
            foreach (var kv in points)
            {
                // The entry's key is discarded and only the vector text is kept.
                Vector3 point = Utils.StringToVector3(kv.Value.ToString());
                birthPointList.Add(point);
            }
        }
    }

    void LoadPlayer(string txt)
    {
        playerDic.Clear();
        Dictionary<string, object> dic = Json.Deserialize(txt) as Dictionary<string, object>;
        if (dic != null && dic.ContainsKey("player"))
        {
            Dictionary<string, object> player = dic["player"] as Dictionary<string, object>;
            foreach (var kv in player)
            {
                PlayerBirthPointInfo birthInfo = new PlayerBirthPointInfo();
                // A repeated key overwrites the earlier entry.
                playerDic[kv.Key] = birthInfo;

                Dictionary<string, object> item = kv.Value as Dictionary<string, object>;
                birthInfo.point = Utils.StringToVector3(item["point"].ToString());
                birthInfo.minR = float.Parse(item["minR"].ToString());
                birthInfo.maxR = float.Parse(item["maxR"].ToString());
                // The euler field holds angles in degrees, which Quaternion.Euler turns into a
                // rotation.
                birthInfo.rotation = Quaternion.Euler(Utils.StringToVector3(item["euler"].ToString()));
            }
        }
    }

    void LoadAi(string txt)
    {
        aiDic.Clear();
        Dictionary<string, object> dic = Json.Deserialize(txt) as Dictionary<string, object>;
        if (dic != null && dic.ContainsKey("ai"))
        {
            Dictionary<string, object> ai = dic["ai"] as Dictionary<string, object>;
            foreach (var kv in ai)
            {
                AiBirthPointInfo birthInfo = new AiBirthPointInfo();
                aiDic[kv.Key] = birthInfo;

                Dictionary<string, object> item = kv.Value as Dictionary<string, object>;
                birthInfo.minDis = float.Parse(item["minDis"].ToString());
                birthInfo.minR = float.Parse(item["minR"].ToString());
                birthInfo.maxR = float.Parse(item["maxR"].ToString());
                // Only the integer 1 enables the flag; any other integer leaves it false.
                birthInfo.useSec = int.Parse(item["useSec"].ToString()) == 1 ? true : false;
                birthInfo.randomY = int.Parse(item["randomY"].ToString()) == 1 ? true : false;

            }
        }
    }


    public Vector3 GetDefaultPoint()
    {
        return this.birthPointList[0];
    }

    public Quaternion GetDefaultRotation()
    {
        return Quaternion.identity;
    }

    public Vector3 GetRandomPoint()
    {
        // The int Range excludes the upper bound, so every index from 0 to Count-1 can be picked.
        return this.birthPointList[UnityEngine.Random.Range(0, this.birthPointList.Count)];
    }

    public Vector3 GetCfgBirthPoint(int idx)
    {
        // Out-of-range indices snap to the ends: with 5 points, -3 gives point 0 and 99 gives
        // point 4.
        idx = Mathf.Clamp(idx, 0, this.birthPointList.Count - 1);
        return this.birthPointList[idx];
    }

    #region Point Utility

    /// <summary>
    /// Pairs a point with its squared distance so the sort below can order by it.
    /// </summary>
    class PosAndDic
    {
        public Vector3 position;
        public float distance;
        public PosAndDic(Vector3 position, float distance)
        {
            this.position = position;
            this.distance = distance;
        }
    }

    public Vector3 GetClosetPostion(Vector3 position, float distance)
    {
        return this.GetNearbyPosition(position, distance, 0);
    }

    public Vector3 GetSecondClosetPostion(Vector3 position, float distance)
    {
        return this.GetNearbyPosition(position, distance, 1);
    }

    /// <summary>
    /// Returns the idx-th nearest point beyond distance. If fewer points qualify it returns the
    /// farthest of them, and if none do it returns the first configured point.
    /// </summary>
    public Vector3 GetNearbyPosition(Vector3 position, float distance, int idx)
    {
        List<Vector3> list = this.GetNearbyPositionList(position, distance);
        if (list.Count > idx)
        {
            return list[idx];
        }
        else if (list.Count > 0)
        {
            return list[list.Count - 1];
        }
        else
        {
            return this.birthPointList[0];
        }
    }

    /// <summary>
    /// 获得距离levelPosition最大距离为distance的出生点列表
    /// </summary>
    /// <param name="position"></param>
    /// <param name="distance">如果大于所有点，则返回一个最远的点</param>
    /// <returns></returns>
    public List<Vector3> GetNearbyPositionList(Vector3 position, float distance)
    {
        // Squared once so the loop compares squared magnitudes without taking square roots;
        // distance 100 becomes 10000, and a negative distance acts like its positive value.
        distance = distance * distance;
        List<PosAndDic> list = new List<PosAndDic>(this.birthPointList.Count);
        for (int i = 0; i < this.birthPointList.Count; i++)
        {
            var dis = (this.birthPointList[i] - position).sqrMagnitude;
            // Keeps only points strictly farther than distance: at distance 100, a point 120 away
            // (14400) stays, while one 80 away (6400) or exactly 100 away is dropped.
            if (dis > distance)
            {
                list.Add(new PosAndDic(this.birthPointList[i], dis));
            }
        }
        // Sorts ascending by squared distance, so index 0 is the nearest kept point.
        list.Sort((PosAndDic x, PosAndDic y) =>
            {
                if (x.distance == y.distance)
                {
                    return 0;
                }
                else if (x.distance > y.distance)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            });
        List<Vector3> posList = new List<Vector3>(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            posList.Add(list[i].position);
        }
        return posList;
    }

    public List<Vector3> GetRandomBirthPoints(int num)
    {
		List<Vector3> result = new List<Vector3>();

        // Starts as the identity mapping 0..Count-1 and is shuffled in place, so its first entries
        // name distinct points.
        int[] indexMap = new int[this.birthPointList.Count];
        for (int i = 0; i < indexMap.Length; i++) {
      		indexMap[i] = i;
        }
			
        for (int i = 0; i < indexMap.Length; i++) {
            // Each slot swaps with a random slot taken from anywhere in the array.
            int idx = UnityEngine.Random.Range(0, indexMap.Length);
            int tmp = indexMap [i];
            indexMap [i] = indexMap [idx];
            indexMap [idx] = tmp;
        }

        // Up to Count points come out distinct; past that, extras are drawn at random and may
        // repeat, e.g. 4 points and num 6 give 4 distinct points and then 2 random ones.
        for (int j = 0; j < num; j++) {
            if (j < indexMap.Length) {
                result.Add (this.birthPointList[indexMap [j]]);
            } else {
                result.Add (this.birthPointList[indexMap[UnityEngine.Random.Range(0, indexMap.Length)]]);
            }
        }

		return result;

    }

    #endregion
	
    /// <summary>
    /// Returns null for an unknown key; the callers below log an error and fall back.
    /// </summary>
    public PlayerBirthPointInfo GetPlayerBirthPointInfo(string key)
    {
        PlayerBirthPointInfo birthInfo = null;
        if (false == this.playerDic.TryGetValue(key, out birthInfo))
        {
            return null;
        }
        return birthInfo;
    }

    public AiBirthPointInfo GetAiBirthPointInfo(string key)
    {
        AiBirthPointInfo birthInfo = null;
        if (false == this.aiDic.TryGetValue(key, out birthInfo))
        {
            return null;
        }
        return birthInfo;
    }

    public PlayerBirthPointInfo GetPlayerBirthPointInfo(GameModes gameMode, TerrainNames terrain)
    {
        string key = string.Empty;
        // Both Photon modes share pvp_ keys and every other mode uses com_, each followed by the
        // terrain value's text.
        if (gameMode == GameModes.PHOTON_VER_1V1 || gameMode == GameModes.PHOTON_VER_2V2)
        {
            key = "pvp_" + terrain;
        }
        else
        {
            key = "com_" + terrain;
        }
        return this.GetPlayerBirthPointInfo(key);
    }

    public AiBirthPointInfo GetAiBirthPointInfo(GameModes gameMode)
    {
        string key = string.Empty;
        // Modes without their own entry fall through to the com settings.
        if (gameMode == GameModes.PHOTON_VER_1V1 || gameMode == GameModes.PHOTON_VER_2V2)
        {
            key = "pvp";
        }
        else if (gameMode == GameModes.Map_Duel)
        {
            key = "duel";
        }
        else if (gameMode == GameModes.Map_Sweep)
        {
            key = "sweep";
        }
		else if (gameMode == GameModes.Map_AirRaid) 
		{
			key = "airRaid";
		}
        else
        {
            key = "com";
        }
        return this.GetAiBirthPointInfo(key);
    }

    public Vector3 GetPlayerPoint(GameModes gameMode, TerrainNames terrain)
    {
        PlayerBirthPointInfo info = this.GetPlayerBirthPointInfo(gameMode, terrain);
        if(info == null)
        {
            MyDebug.Debug.LogError(gameMode + "   " + terrain + " 数据错误");
            // Falls back to the first raw point, with no random ring offset.
            return this.GetDefaultPoint();
        }
        return info.GetRandomPoint();
    }

    public Quaternion GetPlayerRotation(GameModes gameMode, TerrainNames terrain)
    {
        PlayerBirthPointInfo info = this.GetPlayerBirthPointInfo(gameMode, terrain);
        if(info == null)
        {
            MyDebug.Debug.LogError(gameMode + "   " + terrain + " 数据错误");
            // Missing settings give an unrotated spawn.
            return this.GetDefaultRotation();
        }
        return info.GetRotation();
    }

    public Vector3 GetAIPoint(GameModes gameMode, int idxInWave)
    {
        AiBirthPointInfo info = this.GetAiBirthPointInfo(gameMode);
        if(info == null)
        {
            MyDebug.Debug.LogError(gameMode + " 数据错误");
            // A missing AI entry gives a random raw point instead of one placed relative to the
            // player.
            return this.GetRandomPoint();
        }
        // Measures from the player's current position in GameInfo and uses the entry's own minDis.
        return info.GetPoint(MonoSingleton<GameInfo>.inst.PlayerPosition, idxInWave);
    }

    public Vector3 GetAIPoint(GameModes gameMode, float distance, int idxInWave)
    {
        AiBirthPointInfo info = this.GetAiBirthPointInfo(gameMode);
        if(info == null)
        {
            MyDebug.Debug.LogError(gameMode + " 数据错误");
            return this.GetRandomPoint();
        }
        // Works like the method above, but the caller's distance replaces minDis.
        return info.GetPoint(MonoSingleton<GameInfo>.inst.PlayerPosition, distance, idxInWave);
    }
}
