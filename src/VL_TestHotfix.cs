/*
 * Test behaviour for the hotfix path. Key P calls Calc.Add, key M makes Calc broadcast two
 * messages that this component logs, and key F reloads LuaScriptMgr's scripts.
 */
using UnityEngine;
using CYBEVIO;
using XLua;


public class VL_TestHotfix : MonoBehaviour
{

    Calc calc = new Calc();
    /// <summary>
    /// Listeners are added here and removed in OnDestroy with the same method groups, so the
    /// Messenger stops calling this component once it is destroyed.
    /// </summary>
    void Awake()
    {
        Messenger<string>.AddListener("TestMsg", OnTestMsg);

        Messenger<string, int>.AddListener("TestMsg2", OnTestMsg2);
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("TestMsg", OnTestMsg);

        Messenger<string, int>.RemoveListener("TestMsg2", OnTestMsg2);
    }

    void OnTestMsg(string msg)
    {
        Debug.Log("new Msg :" + msg);
    }

    void OnTestMsg2(string msg,int iMsg)
    {
        Debug.Log("msg:" + msg + "  iMsg:" + iMsg);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            int ret = calc.Add(5,6);
            Debug.Log(ret);
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            Debug.Log("执行热更新.");
            LuaScriptMgr.Inst.ReloadConfig();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            calc.BroadcastMessage();
            calc.BroadcastMessage2();
        }
    }
}
