/*
 * Turns a parsed JSON object of numbered announcements into an int-keyed map and joins them into
 * one display string. InitAnnouncement must run first; until then AnnouncementText is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MiniJSON;
using MyDebug;

public class AnnouncementManager : Singleton<AnnouncementManager>
{
    /// <summary>
    /// Null until InitAnnouncement runs. Entries are inserted highest key first.
    /// </summary>
    private Dictionary<int, string> Announcements;

    public bool ShowAnnouncement { get; set; }

    public void InitAnnouncement(object obj)
    {
        Dictionary<int, string> dictionary = new Dictionary<int, string>();

        // Input that is not a string-keyed dictionary, including null, leaves the map empty with a
        // count of 0.
        Dictionary<string, object> dictionary2 = obj as Dictionary<string, object>;

        if (dictionary2 != null)
        {
            foreach (KeyValuePair<string, object> keyValuePair in dictionary2)
            {
                // int.Parse throws on a non-numeric key. Add throws if two keys parse to the same
                // number, such as "1" and "01".
                dictionary.Add(int.Parse(keyValuePair.Key), keyValuePair.Value.ToString());
            }
        }

        Announcements = (from r in dictionary orderby r.Key descending select r).ToDictionary((KeyValuePair<int, string> r) => r.Key, (KeyValuePair<int, string> r) => r.Value);

        Debug.Log("Announcements Count : " + Announcements.Count);
    }

    public string AnnouncementText
    {
        get
        {
            if (Announcements == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            // Keys are walked in the map's enumeration order. A separator goes between entries but
            // not after the last, so keys 5 and 2 give text5, separator, text2.
            var transformId = Announcements.Keys.ToArray();
            for (int index = 0; index < transformId.Length; index++)
            {
                sb.Append(Announcements[transformId[index]]);
                if (index < transformId.Length - 1)
                {
                    sb.Append("\n-------------------------------------------------------------------------------------\n");
                }
            }
            return sb.ToString();
        }
    }
}
