/*
 * Keeps one package object per entry in RndBonusPkgRecordMgr.BonusDic. Refresh runs at Start and
 * on every "RndBonusPackageReceived" message. It creates or updates items for current entries and
 * destroys items whose key is gone. The listener is added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRndBonusPkgMgr : MonoSingleton<UIRndBonusPkgMgr> 
{
	public MapBuildingPosMgr posMgr;
    public GameObject uiRndBonusPkg_prefab;
    private Transform trans;
    Dictionary<string, GameObject> bonusItemDic = new Dictionary<string, GameObject>();

    public override void Release()
    {    
    }

    private void Awake()
    {
        trans = transform;
        AddListener();
    }

    private void Start()
    {
        Refresh();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    void Refresh()
    {
		// First pass: find or create an item for every current entry and pass it the key and bonus
		// id.
		Dictionary<string, int> curDic = Singleton<RndBonusPkgRecordMgr>.inst.BonusDic;
		//更新
		var it = curDic.GetEnumerator();
		while (it.MoveNext())
		{
			var item = FindOrCreateItem(it.Current.Key);
			if (item != null)
			{
				item.GetComponent<UIRndBonusPkg>().SetData(it.Current.Key, it.Current.Value);
			}
		}
		//移除
		List<string> removeList = new List<string>();
		// Keys are gathered first and removed afterwards, because removing while enumerating would
		// invalidate the enumerator.
		var it2 = bonusItemDic.GetEnumerator();
		while (it2.MoveNext())
		{
			if (!curDic.ContainsKey(it2.Current.Key))
			{
				removeList.Add(it2.Current.Key);
			}
		}
        foreach (var posId in removeList)
        {
            GameObject.Destroy(bonusItemDic[posId]);
            bonusItemDic.Remove(posId);
        }
    }

    private GameObject FindOrCreateItem(string posId)
    {
        GameObject item = null;
        if(!bonusItemDic.TryGetValue(posId, out item))
        {
            Vector3 pos = Vector3.zero;
            var ret = posMgr.TryGetPos(posId, out pos);
            // A posId with no known map position is logged and returns null, so no item is made.
            // Creation is attempted again on the next Refresh.
            if(!ret)
            {
                MyDebug.Debug.LogError(posId + " 位置不存在");
                return item;
            }

            item = CreateItemObj();
            if(item != null)
            {
                item.name = posId;
                // The item is parented under this manager, placed at the world position from
                // posMgr, and given a scale of one.
                item.transform.parent = this.trans;
                item.transform.position = pos;
                item.transform.localScale = Vector3.one;
                bonusItemDic[posId] = item;
            }
        }
        return item;
    }

    private GameObject CreateItemObj()
    {
        GameObject item = null;
        // Without a prefab this returns null, and FindOrCreateItem then stores nothing.
        if (uiRndBonusPkg_prefab != null)
        {
            item = GameObject.Instantiate(uiRndBonusPkg_prefab) as GameObject;
        }
        return item;
    }

    void AddListener()
    {
        Messenger.AddListener("RndBonusPackageReceived", OnRndBonusPackageReceived);
    }

    void RemoveListener()
    {
        Messenger.RemoveListener("RndBonusPackageReceived", OnRndBonusPackageReceived);
    }

    void OnRndBonusPackageReceived()
    {
        Refresh();
    }
}
