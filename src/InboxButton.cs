using System;
using System.Collections.Generic;

[Serializable]
public class InboxButton
{
    public InboxButtonType buttonType;
    public string label;

    public string method = string.Empty;
    public string url = string.Empty;
    public string page = string.Empty;

    /// <summary>
    /// label is required. The button kind is taken from the first key present, in the order url,
    /// method, page. If none is present, buttonType keeps its enum default and all three targets
    /// stay empty.
    /// </summary>
    public InboxButton(Dictionary<string, object> dict)
    {
        if (dict != null)
        {
            label = dict["label"].ToString();
            if (dict.ContainsKey("url"))
            {
                buttonType = InboxButtonType.OpenUrl;
                url = dict["url"].ToString();
            }
            else if (dict.ContainsKey("method"))
            {
                buttonType = InboxButtonType.JsonRPC;
                method = dict["method"].ToString();
            }
            else if (dict.ContainsKey("page"))
            {
                buttonType = InboxButtonType.Page;
                page = dict["page"].ToString();
            }
        }
    }

    /// <summary>
    /// Writes only one target, checked in the same order as the constructor, so a saved and
    /// reloaded button keeps the same buttonType.
    /// </summary>
    public Dictionary<string, object> ToJson()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["label"] = label;
        if (!string.IsNullOrEmpty(url))
        {
            data["url"] = url;
        }
        else if(!string.IsNullOrEmpty(method))
        {
            data["method"] = method;
        }
        else if (!string.IsNullOrEmpty(page))
        {
            data["page"] = page;
        }
        return data;
    }
}
