/*
 * Test class marked for xLua hotfix so Lua can patch its methods. It adds two ints and broadcasts
 * fixed test messages that VL_TestHotfix listens for.
 */
using XLua;

namespace CYBEVIO
{
    [Hotfix(HotfixFlag.Stateless)]
    public class Calc
    {
        public int Add(int a,int b)
        {
            return a + b;
        }

        public void BroadcastMessage()
        {
            Messenger<string>.Broadcast("TestMsg", "Hello");
            UnityEngine.Debug.Log(typeof (Messenger<string>));
        }

        public void BroadcastMessage2()
        {
            Messenger<string, int>.Broadcast("TestMsg2", "Hello", 20);
            UnityEngine.Debug.Log(typeof (Messenger<string, int>));
        }
    }
}
