/*
 * Opens a one-button dialog as a pop page, after filling a PageData with the title, message,
 * button text, button handler and a button count of 1.
 */
using UnityEngine;
using System;

public class ConnectFailedPage : DialogPage
{
    //属于oneBtnEvtHandle情形
    public static void Show(string _title, string _message, string _centerBtnTxt,
        Action _btnEvtHandle, PageData pageData = null)
    {
        string pageName = "ConnectFailedPage";
        if (pageData == null)
        {
            pageData = new PageData();
        }
        // A caller can pass a pageName entry to show a different page with the same data; the
        // entry must be a string or the cast throws.
        if (pageData.ContainsKey("pageName"))
        {
            pageName = (string)pageData["pageName"];
        }
        pageData["title"] = _title;
        pageData["message"] = _message;
        pageData["centerBtnTxt"] = _centerBtnTxt;
        pageData["centerbtnEvtHandle"] = _btnEvtHandle;
        pageData["btnNum"] = 1;
        MonoSingleton<PageController>.inst.ShowPopPage(pageName, pageData);
    }
}
