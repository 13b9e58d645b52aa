/*
 * Loads story dialogue scripts from the "storyDrama" JSON config into five lookup tables: two
 * keyed by boss mission level and three keyed by string. Each entry is an ordered list of
 * StoryDramaItem, a localization key plus an integer flag. Getters look up a list, pass each key
 * through LanguageManager.GetValue, and return DialogText objects in config order. They return an
 * empty list, never null, when nothing matches. The dare boss, dare talk and endless talk getters
 * build keys such as "Dare_3" or "Endless_5", and the last two share one table.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using MyDebug;

//剧情Drama Mangaer
public class StoryDramaMgr : DataMgrSingleton<StoryDramaMgr>
{
    Dictionary<int, List<StoryDramaItem>> openBoss = new Dictionary<int, List<StoryDramaItem>>();
    Dictionary<int, List<StoryDramaItem>> killBoss = new Dictionary<int, List<StoryDramaItem>>();
    Dictionary<string, List<StoryDramaItem>> newThingsAppear = new Dictionary<string, List<StoryDramaItem>>();
    Dictionary<string, List<StoryDramaItem>> killNpc = new Dictionary<string, List<StoryDramaItem>>();
    Dictionary<string, List<StoryDramaItem>> talkWithNpc = new Dictionary<string, List<StoryDramaItem>>();

    protected override void LoadConfig()
    {
        var str = ConfigDataHelper.ReadFileContent("storyDrama");
        var dict = Json.Deserialize(str) as Dictionary<string, object>;
        // The dictionary indexer throws on a missing section, and nothing here catches it, so any
        // later sections stay unloaded.
        LoadBossDrama(dict["OpenBoss"], openBoss);
        LoadBossDrama(dict["KillBoss"], killBoss);
        LoadDramaStrKey(dict["NewThingsAppear"], newThingsAppear);
        LoadDramaStrKey(dict["KillNpc"], killNpc);
        LoadDramaStrKey(dict["TalkWithNpc"], talkWithNpc);
    }

    void LoadDramaStrKey(object dicArg, Dictionary<string, List<StoryDramaItem>> dataDic)
    {
        try
        {
            // The clear sits inside the try, so a bad entry leaves the lists parsed before it and
            // drops the rest after logging.
            dataDic.Clear();
            Dictionary<string, object> dic = dicArg as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> item in dic)
            {
                string key = item.Key;
                List<StoryDramaItem> list = new List<StoryDramaItem>();
                // Each value must be a JSON array of objects with a string "key" and a "flag";
                // flag is parsed from its ToString form, so a number or numeric text both work.
                List<object> values = item.Value as List<object>;
                foreach (object v in values)
                {
                    Dictionary<string, object> itemValueDict = v as Dictionary<string, object>;
                    StoryDramaItem item2 = new StoryDramaItem();
                    item2.key = (string)itemValueDict["key"];
                    item2.flag = int.Parse(itemValueDict["flag"].ToString());
                    list.Add(item2);
                }

                dataDic[key] = list;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    void LoadBossDrama(object dicArg, Dictionary<int, List<StoryDramaItem>> dataDic)
    {
        try
        {
            dataDic.Clear();
            Dictionary<string, object> dic = dicArg as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> item in dic)
            {
                // Boss sections must use integer text as keys, such as "12"; anything else throws
                // and ends that section's load.
                int key = int.Parse(item.Key);
                List<StoryDramaItem> list = new List<StoryDramaItem>();
                List<object> values = item.Value as List<object>;
                foreach (object v in values)
                {
                    Dictionary<string, object> itemValueDict = v as Dictionary<string, object>;
                    StoryDramaItem item2 = new StoryDramaItem();
                    item2.key = (string)itemValueDict["key"];
                    item2.flag = int.Parse(itemValueDict["flag"].ToString());
                    list.Add(item2);
                }

                dataDic[key] = list;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    public List<DialogText> GetOpenBossDialogText(int bossMissionLevel)
    {
        List<DialogText> texts = new List<DialogText>();
        List<StoryDramaItem> list = null;
        // A level with no configured drama yields an empty list, so callers can iterate without a
        // null check.
        if (!openBoss.TryGetValue(bossMissionLevel, out list))
        {
            return texts;
        }
        foreach (var item in list)
        {
            texts.Add(new DialogText(MonoBehaviourSingleton<LanguageManager>.inst.GetValue(item.key), item.flag));
        }
        return texts;
    }

    public List<DialogText> GetKillBossDialogText(int bossMissionLevel)
    {
        List<DialogText> texts = new List<DialogText>();
        List<StoryDramaItem> list = null;
        if (!killBoss.TryGetValue(bossMissionLevel, out list))
        {
            return texts;
        }
        foreach (var item in list)
        {
            texts.Add(new DialogText(MonoBehaviourSingleton<LanguageManager>.inst.GetValue(item.key), item.flag));
        }
        return texts;
    }

    public List<DialogText> GetOpenNewActivityModeDrama(GameModes gameMode)
    {
        // The GameModes member name is the key, so config keys must match enum names exactly.
        string key = gameMode.ToString();
        return GetDialogTextList(newThingsAppear, key);
    }

    public List<DialogText> GetKillDareModeBossDrama(int level)
    {
        // Example: level 3 looks up "Dare_3" in the killNpc table.
        string key = "Dare_" + level;
        return GetDialogTextList(killNpc, key);
    }

    public List<DialogText> GetTalkDareModeDrama(int level)
    {
        string key = "Dare_" + level;
        return GetDialogTextList(talkWithNpc, key);
    }

    public List<DialogText> GetTalkEndlessModeDrama(int wave)
    {
        // Shares the talkWithNpc table with the dare talk lookup; only the "Endless_" prefix keeps
        // the keys apart.
        string key = "Endless_" + wave;
        return GetDialogTextList(talkWithNpc, key);
    }

    List<DialogText> GetDialogTextList(Dictionary<string, List<StoryDramaItem>> dic, string key)
    {
        List<DialogText> texts = new List<DialogText>();
        if (dic == null)
        {
            return texts;
        }
        List<StoryDramaItem> list = null;
        if (!dic.TryGetValue(key, out list))
        {
            return texts;
        }
        foreach (var item in list)
        {
            texts.Add(new DialogText(MonoBehaviourSingleton<LanguageManager>.inst.GetValue(item.key), item.flag));
        }
        return texts;
    }

    /// <summary>
    /// Plain holder for one line of a drama: the localization key and the flag passed on to
    /// DialogText.
    /// </summary>
    public class StoryDramaItem
    {
        public string key;
        public int flag;

        public override string ToString()
        {
            return string.Format("[StoryDramaItem: key={0}, flag={1}]", key, flag);
        }
    }
}
