/*
 * Loads festival colour schemes from the FestivalColorScheme config text, parsed as JSON, into two
 * lookup tables keyed by holiday name: one for titles and one for messages. LoadConfig walks the
 * Title and Msg sections and passes every entry to ParseScheme. ParseScheme fills a ColorScheme
 * from optional Base, Top, Bottom and Outline strings. The getters look a name up and fall back to
 * the Default entry, so each section a getter is used with must define Default.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine.Assertions;

public class FestivalColorSchemeMgr : DataMgrSingleton<FestivalColorSchemeMgr>
{
    public class ColorScheme
    {
        public Color32 baseColor;
        public Color32 top;
        public Color32 bottom;
        public Color32 outlineColor;

        /// <summary>
        /// Treats a colour as unset only when all four channels are zero. ParseScheme leaves
        /// missing keys at the Color32 default of 0,0,0,0, so this tells absent entries from given
        /// ones, though a colour written as fully transparent black also reads as unset.
        /// </summary>
        public bool IsColorSet(Color32 c)
        {
            if (c.r == 0 && c.g == 0 && c.b == 0 && c.a == 0)
                return false;
            return true;
        }
    }

    private Dictionary<string, ColorScheme> titleSchemes = new Dictionary<string, ColorScheme>();
    private Dictionary<string, ColorScheme> msgSchemes = new Dictionary<string, ColorScheme>();


    protected override void LoadConfig()
    {
        string text = ConfigDataHelper.ReadFileContent("FestivalColorScheme");
        Dictionary<string, object> data = Json.Deserialize(text) as Dictionary<string, object>;
        // Text that does not deserialize to a JSON object leaves both tables as they were.
        if (data == null)
            return;

        if (data.ContainsKey("Title"))
        {
            Dictionary<string, object> temp = data["Title"] as Dictionary<string, object>;
            if (temp != null)
            {
                // The table is cleared only once the section is known to be an object, so a
                // missing or non-object Title section keeps the schemes from an earlier load.
                titleSchemes.Clear();
                foreach (KeyValuePair<string, object> kvp in temp)
                {
                    titleSchemes[kvp.Key] = ParseScheme(kvp.Value as Dictionary<string, object>);
                }
            }
        }
        if (data.ContainsKey("Msg"))
        {
            Dictionary<string, object> temp = data["Msg"] as Dictionary<string, object>;
            if (temp != null)
            {
                msgSchemes.Clear();
                foreach (KeyValuePair<string, object> kvp in temp)
                {
                    // Assignment through the indexer rather than Add, so an entry that is already
                    // present is replaced instead of throwing.
                    msgSchemes[kvp.Key] = ParseScheme(kvp.Value as Dictionary<string, object>);
                }
            }
        }
    }

    ColorScheme ParseScheme(Dictionary<string, object> temp)
    {
        ColorScheme ret = new ColorScheme();
        if (temp.ContainsKey("Base"))
        {
            ret.baseColor = StyleUtils.ParseColor(temp["Base"].ToString());
        }

        if (temp.ContainsKey("Bottom"))
        {
            ret.bottom = StyleUtils.ParseColor(temp["Bottom"].ToString());
        }

        if (temp.ContainsKey("Top"))
        {
            ret.top = StyleUtils.ParseColor(temp["Top"].ToString());
        }

        if (temp.ContainsKey("Outline"))
        {
            ret.outlineColor = StyleUtils.ParseColor(temp["Outline"].ToString());
        }

        return ret;
    }

    public ColorScheme GetTitleColorScheme(string holidayName)
    {
        if (titleSchemes.ContainsKey(holidayName))
        {
            return titleSchemes[holidayName];
        }

        // Throws KeyNotFoundException if the name is unknown and no Default title scheme was
        // loaded.
        return titleSchemes["Default"];
    }

    public ColorScheme GetMsgColorScheme(string holidayName)
    {
        if (msgSchemes.ContainsKey(holidayName))
        {
            return msgSchemes[holidayName];
        }

        // Same fallback rule as the title lookup, checked against the Msg table only.
        return msgSchemes["Default"];
    }
}
