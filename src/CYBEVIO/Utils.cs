/*
 * Collects static helpers shared across the game. Scene changes tear down networking and session
 * state before loading a scene. Reflection converts between public fields and MiniJSON
 * dictionaries, and the rest are parsing, sorting, random and formatting routines. NetToString or
 * SerializeObject write fields out, and NetStringConstruct reads them back through ReadType.
 * ReadType dispatches on the target field type and recurses through ReadListType, ReadDictType and
 * ReadArrayType for collections. Vector3 and Quaternion travel as tab-separated strings, so both
 * directions must share that format, and NextLevel is shared state written by LoadLevel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Xml.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MiniJSON;
using DG.Tweening;
using ICSharpCode.SharpZipLib.GZip;
using MyDebug;

namespace CYBEVIO
{
    public static class Utils
    {
        public const int IntDefaultVal = -1;
        /// <summary>
        /// Holds the scene requested by the last LoadLevel call that passed the battlefield check.
        /// LoadLevel itself loads Level3, so this is the only place the requested name survives the
        /// load.
        /// </summary>
        public static string NextLevel = string.Empty;

        /// <summary>
        /// Exact-type whitelist for SerializeObject. A field whose declared type is not listed
        /// here, including subclasses or other generic arguments, is logged and left out of the
        /// JSON. ReadType accepts more types than this list, such as Vector3, enums and lists
        /// nested in dictionaries.
        /// </summary>
        private static List<Type> supportedType = new List<Type>()
        {
             typeof(string),
             typeof(int),
             typeof(float),
             typeof(bool),
             typeof(string[]),
             typeof(int[]),
             typeof(float[]),
             typeof(bool[]),
             typeof(List<string>),
             typeof(List<int>),
             typeof(List<float>),
             typeof(List<bool>),
             typeof(Dictionary<string, string>),
             typeof(Dictionary<string, int>),
             typeof(Dictionary<string, float>),
             typeof(Dictionary<string, bool>),
             typeof(Dictionary<string, Dictionary<string, string>>),
             typeof(Dictionary<string, Dictionary<string, int>>),
             typeof(Dictionary<string, Dictionary<string, float>>),
             typeof(Dictionary<string, Dictionary<string, bool>>)
        };

        /// <summary>
        /// PreLoadLevel is broadcast first for every request. Listeners therefore hear about a
        /// Level4 request even when EnterBattlefield later refuses it and nothing else happens.
        /// </summary>
        public static void LoadLevel(string levelName)
        {
            Messenger<string>.Broadcast("PreLoadLevel", levelName);
            if ( levelName == "Level4" )
            {
                // Level4 may only proceed when EnterBattlefield on the LuaScriptMgr function
                // manager returns true. On false the method returns before time is resumed,
                // NextLevel is set or any scene loads.
                bool ret = DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.EnterBattlefield();
                if (!ret)
                {
                    return;
                }
            }
            TimeEx.ResumeTime();
            NextLevel = levelName;
            Messenger.Broadcast("UtilsLoadLevel");
            // Level3 is loaded instead of levelName, e.g. LoadLevel("Level4") leaves NextLevel as
            // "Level4" and opens Level3.
            Application.LoadLevel("Level3");
        }

        /// <summary>
        /// Returns to Level1 after stopping virtual-player generation, disconnecting and resetting
        /// PhotonOpMgr in that order, and re-enabling automatic screen rotation. SwitchAccount and
        /// ChangeLanguage both end by calling this.
        /// </summary>
        public static void LoadToLevel1()
        {
            TimeEx.ResumeTime();
            MonoSingleton<PhotonOpMgr>.inst.StopAutoAddVirtualPlayers();
            MonoSingleton<PhotonOpMgr>.inst.Disconnect();
            MonoSingleton<PhotonOpMgr>.inst.Reset();
            MonoSingleton<ScreenAutoRotateManager>.inst.AutoRotateScreenOrientation();
            Application.LoadLevel("Level1");
        }

        /// <summary>
        /// 切换账号
        /// </summary>
        public static void SwitchAccount(string newUserId = null )
        {
            // Session state is cleared before the user id changes and before Level1 loads: the
            // team, stored RPC data, weapon records and the AVChatManager login. The default
            // newUserId of null leaves Identifys.UserId null.
            MonoSingleton<TeamManager>.inst.myTeam = null;
            MonoSingleton<Server>.inst.ClearRPCData();
            Identifys.UserId = newUserId ;
            ClearStaleRecord();
            MonoSingleton<AVChatManager>.inst.Logout();
            LoadToLevel1();
        }

        /// <summary>
        /// The new language is applied first, then Level1 is reloaded through LoadToLevel1, which
        /// also drops the Photon connection.
        /// </summary>
        public static void ChangeLanguage(SupportedLanguage newLanguage)
        {
            MonoBehaviourSingleton<LanguageManager>.inst.ChangeLanguage(newLanguage);
            LoadToLevel1();
        }

        /// <summary>
        /// Every reachability value other than NotReachable counts as online, so this reports that
        /// a carrier or local network route exists, not that a server answers.
        /// </summary>
        public static bool InternetReachability()
        {
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 混合数组
        /// </summary>
        public static string[] CombineArray(string[] array1, string[] array2)
        {
            // array1 fills the first slots and array2 follows, with array2 element k landing at
            // index array1.Length + k, e.g. {"a"} and {"b","c"} give {"a","b","c"}.
            string[] result = new string[array1.Length + array2.Length];
            for (int i = 0; i < array1.Length; i++)
            {
                result[i] = array1[i];
            }
            for (int i = array1.Length; i < result.Length; i++)
            {
                result[i] = array2[i - array1.Length];
            }

            return result;
        }


        public static byte[] StrToByteAry(string str)
        {
            // UTF-8 is used, so each non-ASCII character takes two to four bytes.
            return System.Text.Encoding.UTF8.GetBytes(str);
        }

        public static byte Xor(byte a, byte b)
        {
            // a ^ b is computed as an int but always lies in 0..255, so converting it back to byte
            // cannot overflow.
            return System.Convert.ToByte(a ^ b);
        }

        /// <summary>
        /// Weighted random pick that returns index i with probability probs[i] divided by the sum
        /// of all entries, so the weights need not add up to 1.
        /// </summary>
        public static int Choose(float[] probs)
        {
            float total = 0;

            foreach (float elem in probs)
            {
                total += elem;
            }

            // randomPoint falls between 0 and total, and the loop walks the cumulative weights.
            // For example, probs {1, 3} give a total of 4. A point of 2.5 fails 2.5 < 1, drops to
            // 1.5, then passes 1.5 < 3 and returns 1.
            float randomPoint = UnityEngine.Random.value * total;

            for (int i = 0; i < probs.Length; i++)
            {
                if (randomPoint < probs[i])
                {
                    return i;
                }
                else
                {
                    randomPoint -= probs[i];
                }
            }

            // Reached when randomPoint lands exactly on total or rounding leaves a remainder, and
            // the last index is returned. An empty array gives -1.
            return probs.Length - 1;
        }

        /// <summary>
        /// 序列化实体，将实体的public字段转化为Json字符串
        /// </summary>
        public static string SerializeObject(System.Object obj)
        {
            // Only public fields whose declared type is in supportedType are written, keyed by
            // field name, and the dictionary is handed to MiniJSON. A null obj yields null rather
            // than a JSON string.
            if (obj != null)
            {
                FieldInfo[] fields = obj.GetType().GetFields();
                var dict = new Dictionary<string, System.Object>();
                foreach (FieldInfo field in fields)
                {
                    if (IsSupportType(field.FieldType))
                    {
                        dict.Add(field.Name, field.GetValue(obj));
                    }
                    else
                    {
                        MyDebug.Debug.LogWarning(field.Name + " " + field.FieldType + " not support");
                    }
                }
                return Json.Serialize(dict);
            }
            return null;
        }

        public delegate void JSONRPCDelegate(string method, params object[] values);


        /// <summary>
        /// 根据实体的类型判断是否可以序列化
        /// </summary>
        private static bool IsSupportType(Type t)
        {
            // List.Contains is an exact match, so a derived type or a generic with other type
            // arguments is rejected.
            if (supportedType.Contains(t))
            {
                return true;
            }

            return false;
        }

        public static bool IsObjInCameraView(Transform tag, Camera cam)
        {
            if (tag == null || cam == null)
            {
                return false;
            }
            // Viewport space puts the visible area at x and y between 0 and 1, and z is the
            // distance in front of the camera. The strict comparisons put a point exactly on an
            // edge outside. Anything behind the camera (z <= 0) or past the far clip plane is
            // excluded too.
            Vector3 viewPos = cam.WorldToViewportPoint(tag.position);

            if (viewPos.x > 0 && viewPos.x < 1 && viewPos.y > 0 && viewPos.y < 1 && viewPos.z > 0 && viewPos.z < cam.farClipPlane)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 确认东西是否是敌人（区别和队友）
        /// </summary>
        /// <param name="myTag">自己的tag </param>
        /// <param name="targetTag">目标的tag</param>
        /// <returns>判断结果，敌人返回true 队友返回false</returns>
        public static bool IsEnemyTag(string myTag, string targetTag)
        {
            // Only the Enemy and Friend tags take part, and any other tag on either side gives
            // false. In independent combat every pair is hostile, including Enemy against Enemy.
            // Otherwise only opposite tags are, so Enemy against Friend is true and Friend against
            // Friend is false.
            bool result = false;
            if (myTag == "Enemy" || myTag == "Friend")
            {
                if (targetTag == "Enemy" || targetTag == "Friend")
                {
                    if (MonoSingleton<BeforeGameInfo>.inst.IsIndependentCombat)
                    {
                        result = true;
                    }
                    else if (myTag != targetTag)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 反射合并
        /// </summary>
        public static T Merge<T>(T av1, T av2) where T : ScriptableObject
        {
            // Combines two assets field by field: public float and int fields are summed, bool
            // fields are ORed, and fields of other types keep the defaults of a fresh instance.
            // When one argument is null, the other is returned as is, so the caller gets that same
            // object rather than a merged copy.
            T result = ScriptableObject.CreateInstance<T>();

            if (av1 == null && av2 == null)
            {
                return null;
            }

            if (av1 == null && av2 != null)
            {
                return av2;
            }

            if (av1 != null && av2 == null)
            {
                return av1;
            }

            // result is created as exactly T, so these are T's public fields and exist on av1 and
            // av2 as well. For example, floats 1.5 and 2 give 3.5, and bools false and true give
            // true.
            FieldInfo[] resultFields = result.GetType().GetFields();

            for (int i = 0; i < resultFields.Length; ++i)
            {
                if (resultFields[i].FieldType == typeof(float))
                {
                    float f = Convert.ToSingle(resultFields[i].GetValue(av1)) + Convert.ToSingle(resultFields[i].GetValue(av2));
                    resultFields[i].SetValue(result, f);
                    continue;
                }
                if (resultFields[i].FieldType == typeof(int))
                {
                    int value = Convert.ToInt32(resultFields[i].GetValue(av1)) + Convert.ToInt32(resultFields[i].GetValue(av2));
                    resultFields[i].SetValue(result, value);
                    continue;
                }

                if (resultFields[i].FieldType == typeof(bool))
                {
                    bool b = Convert.ToBoolean(resultFields[i].GetValue(av1)) || Convert.ToBoolean(resultFields[i].GetValue(av2));
                    resultFields[i].SetValue(result, b);
                    continue;
                }
            }
            return result;
        }

        /// <summary>
        /// 将实体的public字段转化为Json字符串
        /// </summary>
        public static string NetToString(System.Object obj)
        {
            // Unlike SerializeObject, this has no type whitelist and writes every public field.
            // Vector3 and Quaternion are flattened to tab-separated strings so that
            // NetStringConstruct can rebuild them through ReadType. Other values go to MiniJSON
            // unchanged, and obj must not be null.
            var dict = new Dictionary<string, System.Object>();
            FieldInfo[] fields = obj.GetType().GetFields();

            foreach (FieldInfo field in fields)
            {
                if (field.FieldType == typeof(Vector3))
                {
                    dict.Add(field.Name, Vector3ToString((Vector3)field.GetValue(obj)));
                }
                else if (field.FieldType == typeof(Quaternion))
                {
                    dict.Add(field.Name, QuaternionToString((Quaternion)field.GetValue(obj)));
                }
                else
                {
                    dict.Add(field.Name, field.GetValue(obj));
                }
            }
            return Json.Serialize(dict);
        }

        /// <summary>
        /// 将Json字符串构建到指定对象中
        /// </summary>
        /// <param name="result">被构建的实体</param>
        /// <param name="str">存放实体数据的Json字符串</param>
        public static void NetStringConstruct(System.Object result, string str)
        {
            // The string must decode to a JSON object. Each key is looked up as a public field on
            // result, and keys without such a field are skipped. Fields missing from the JSON keep
            // their current values. Fields of a type that ReadType does not handle receive its
            // null result.
            var dict = Json.Deserialize(str) as Dictionary<string, System.Object>;
            foreach (string key in dict.Keys)
            {
                FieldInfo field = result.GetType().GetField(key);
                if (field != null)
                {
                    field.SetValue(result, ReadType(dict[key], field.FieldType));
                }
            }
        }


        /// <summary>
        /// 读取类型
        /// </summary>
        /// <param name="value">存储类型的值</param>
        /// <param name="t">转换的类型</param>
        public static System.Object ReadType(this System.Object value, Type t)
        {
            // Converts one value from MiniJSON output into type t. Checks run in order: scalars,
            // Vector3 and Quaternion strings, enums by name or numeric string, generic lists and
            // dictionaries, arrays, and types whose direct base class is SerializePropertyBase. A
            // null value, or a type that matches none of these branches, returns null.
            if (value == null)
            {
                return null;
            }

            if (t == typeof(float))
            {
                return Convert.ToSingle(value);
            }

            if (t == typeof(double))
            {
                return Convert.ToDouble(value);
            }

            if (t == typeof(int))
            {
                return Convert.ToInt32(value);
            }
            if (t == typeof(string))
            {
                return value.ToString();
            }
            if (t == typeof(bool))
            {
                return Convert.ToBoolean(value);
            }
            if (t == typeof(Vector3))
            {
                return ParseVector3(value.ToString());
            }
            if (t == typeof(Quaternion))
            {
                return ParseQuaternion(value.ToString());
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, value.ToString());
            }

            // Generic types are routed by the shape of the decoded value rather than by t. A JSON
            // array arrives as List<object> and goes to ReadListType, and a JSON object arrives as
            // Dictionary<string, object> and goes to ReadDictType. Any other value, or a t that
            // those helpers do not list, gives null.
            if (t.IsGenericType)
            {
                List<object> valueList;
                Dictionary<string, System.Object> valueDict;

                if ((valueList = value as List<System.Object>) != null)
                {
                    return ReadListType(valueList, t);
                }
                if ((valueDict = value as Dictionary<string, System.Object>) != null)
                {
                    return ReadDictType(valueDict, t);
                }

                return null;
            }

            if (t.IsArray)
            {
                // The value must be a decoded JSON array; anything else fails the cast and throws.
                return ReadArrayType(((System.Collections.Generic.List<System.Object>)value).ToArray(), t);
            }

            // Only the direct base is checked, so a class two levels below SerializePropertyBase
            // returns null. The type needs a public constructor taking one string, and it receives
            // the value as decoded, so that value must already be a string.
            if (t.BaseType == typeof(SerializePropertyBase))
            {
                return t.GetConstructor(new Type[] { typeof(string) }).Invoke(new object[] { value });
            }

            return null;
        }

        private static string Vector3ToString(Vector3 v)
        {
            // Uses the current culture's float formatting, and ParseVector3 parses with the same
            // culture, so both ends need a matching decimal separator. For example, (1, 2.5, 0)
            // becomes 1, tab, 2.5, tab, 0.
            return v.x + "\t" + v.y + "\t" + v.z;
        }

        private static string QuaternionToString(Quaternion q)
        {
            // Four parts in x, y, z, w order, the same order that ParseQuaternion reads.
            return q.x + "\t" + q.y + "\t" + q.z + "\t" + q.w;
        }

        private static Vector3 ParseVector3(string s)
        {
            // Any count other than three parts falls back to Vector3.zero instead of throwing, but
            // a non-numeric part still makes float.Parse throw.
            string[] values = s.Split('\t');
            if (values.Length != 3)
            {
                return Vector3.zero;
            }
            Vector3 ret = new Vector3(float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]));

            return ret;
        }

        private static Quaternion ParseQuaternion(string s)
        {
            // Any count other than four parts gives Quaternion.identity.
            string[] values = s.Split('\t');
            if (values.Length != 4)
            {
                return Quaternion.identity;
            }
            Quaternion ret = new Quaternion(float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]), float.Parse(values[3]));

            return ret;
        }
        //列表转换
        private static object ReadListType(List<object> obj, Type t)
        {
            // Converts each element of a decoded JSON array. Convert.ToInt32 accepts the long and
            // double values MiniJSON produces, and a double such as 2.5 is rounded to even, giving
            // 2. List types other than these four return null.
            if (obj == null)
            {
                return null;
            }

            if (t == typeof(List<string>))
            {
                List<string> result = new List<string>();
                foreach (object s in obj)
                {
                    result.Add(s.ToString());
                }
                return result;
            }

            if (t == typeof(List<int>))
            {
                List<int> result = new List<int>();
                foreach (object s in obj)
                {
                    result.Add(Convert.ToInt32(s));
                }
                return result;
            }

            if (t == typeof(List<float>))
            {
                List<float> result = new List<float>();
                foreach (object s in obj)
                {
                    result.Add(Convert.ToSingle(s));
                }
                return result;
            }

            if (t == typeof(List<bool>))
            {
                List<bool> result = new List<bool>();
                foreach (object s in obj)
                {
                    result.Add(Convert.ToBoolean(s));
                }
                return result;
            }

            return null;
        }
        //字典类型转换
        private static object ReadDictType(Dictionary<string, object> obj, Type t)
        {
            // Keys are copied unchanged and values are converted per entry. Nested dictionary and
            // list value types recurse through ReadType, so an inner value of the wrong JSON shape
            // becomes a null entry. Dictionary types not listed return null.
            if (obj == null)
            {
                return null;
            }

            if (t == typeof(Dictionary<string, string>))
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, kvp.Value.ToString());
                }
                return result;
            }

            if (t == typeof(Dictionary<string, int>))
            {
                Dictionary<string, int> result = new Dictionary<string, int>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, Convert.ToInt32(kvp.Value));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, float>))
            {
                Dictionary<string, float> result = new Dictionary<string, float>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, Convert.ToSingle(kvp.Value));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, bool>))
            {
                Dictionary<string, bool> result = new Dictionary<string, bool>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, Convert.ToBoolean(kvp.Value));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, Dictionary<string, string>>))
            {
                Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(Dictionary<string, string>)) as Dictionary<string, string>));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, Dictionary<string, int>>))
            {
                Dictionary<string, Dictionary<string, int>> result = new Dictionary<string, Dictionary<string, int>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(Dictionary<string, int>)) as Dictionary<string, int>));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, Dictionary<string, float>>))
            {
                Dictionary<string, Dictionary<string, float>> result = new Dictionary<string, Dictionary<string, float>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(Dictionary<string, float>)) as Dictionary<string, float>));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, Dictionary<string, bool>>))
            {
                Dictionary<string, Dictionary<string, bool>> result = new Dictionary<string, Dictionary<string, bool>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(Dictionary<string, bool>)) as Dictionary<string, bool>));
                }
                return result;
            }

            if(t == typeof(Dictionary<string,Dictionary<string,List<string>>>))
            {
                Dictionary<string, Dictionary<string, List<string>>> result = new Dictionary<string, Dictionary<string, List<string>>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(Dictionary<string, List<string>>)) as Dictionary<string, List<string>>));
                }
                return result;
            }

            if(t == typeof(Dictionary<string,List<string>>))
            {
                Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(List<string>)) as List<string>));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, List<int>>))
            {
                Dictionary<string, List<int>> result = new Dictionary<string, List<int>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(List<int>)) as List<int>));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, List<float>>))
            {
                Dictionary<string, List<float>> result = new Dictionary<string, List<float>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(List<float>)) as List<float>));
                }
                return result;
            }

            if (t == typeof(Dictionary<string, List<bool>>))
            {
                Dictionary<string, List<bool>> result = new Dictionary<string, List<bool>>();
                foreach (var kvp in obj)
                {
                    result.Add(kvp.Key, (ReadType(kvp.Value, typeof(List<bool>)) as List<bool>));
                }
                return result;
            }

            return null;
        }
        //Array类型
        private static object ReadArrayType(System.Object[] obj, Type t)
        {
            // Element-wise conversion of a decoded JSON array with the same Convert rules as
            // ReadListType, e.g. {1, 0} as bool[] gives {true, false}. Other array types return
            // null.
            if (obj == null)
            {
                return null;
            }

            if (t == typeof(string[]))
            {
                string[] result = new string[obj.Length];
                for (int i = 0; i < obj.Length; ++i)
                {
                    result[i] = obj[i].ToString();
                }

                return result;
            }

            if (t == typeof(int[]))
            {
                int[] result = new int[obj.Length];
                for (int i = 0; i < obj.Length; ++i)
                {
                    result[i] = Convert.ToInt32(obj[i]);
                }

                return result;
            }

            if (t == typeof(float[]))
            {
                float[] result = new float[obj.Length];
                for (int i = 0; i < obj.Length; ++i)
                {
                    result[i] = Convert.ToSingle(obj[i]);
                }

                return result;
            }

            if (t == typeof(bool[]))
            {
                bool[] result = new bool[obj.Length];
                for (int i = 0; i < obj.Length; ++i)
                {
                    result[i] = Convert.ToBoolean(obj[i]);
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// 将int值转换为string
        /// </summary>
        public static string[] ToStringArray(int[] values)
        {
            // Zero maps to "off" and every other value, negative ones included, maps to "on", e.g.
            // {0, 2, -1} gives {"off", "on", "on"}.
            string[] result = new string[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                result[i] = values[i] == 0 ? "off" : "on";
            }

            return result;
        }

        /// <summary>
        /// Replaces decimal character references of the form &amp;#NNN; with the character of that
        /// code. After every replacement the search starts again from the beginning, until no
        /// prefix is left.
        /// </summary>
        public static string GetAsciiString(string asciiCode)
        {
            string prefix = @"&#";
            string postfix = @";";
            int PrefixLen = prefix.Length;
            int PostfixLen = postfix.Length;
            int prefixIndex = 0;
            while ((prefixIndex = asciiCode.IndexOf(prefix)) > -1)
            {
                // codeLen is the distance from the end of the prefix to the next ';'. For
                // "A&#66;C" the prefix is at 1 and ';' at 5, so codeLen = 5 - 1 - 2 = 2. The five
                // characters "&#66;" are removed and 'B' is inserted at 1, giving "ABC".
                int codeLen = asciiCode.IndexOf(postfix, prefixIndex + PrefixLen) - prefixIndex - PrefixLen;
                string asciiString = asciiCode.Substring(prefixIndex + PrefixLen, codeLen);
                asciiCode = asciiCode.Remove(prefixIndex, PrefixLen + codeLen + PostfixLen);
                // Only decimal codes are accepted, so a hex form such as &#x41; makes
                // Convert.ToInt32 throw.
                asciiCode = asciiCode.Insert(prefixIndex, ((char)System.Convert.ToInt32(asciiString)).ToString());

            }
            return asciiCode;
        }

        /// <summary>
        /// 百分比字符串转成float
        /// </summary>
        public static float PercentStrToFloat(string str, int decimals = 2)
        {
            // A string without '%' returns 0 without being parsed. Otherwise '%' and spaces are
            // removed, and the number is parsed with the invariant culture (dot as decimal point).
            // It is then divided by 100 and rounded to decimals places, e.g. "12.34 %" becomes
            // 12.34, then 0.1234, then 0.12.
            if (str.IndexOf('%') != -1)
            {
                str = str.Replace(@"%", string.Empty);
                str = str.Replace(" ", string.Empty);
            }
            else
            {
                return 0;
            }
            float ret = float.Parse(str, CultureInfo.InvariantCulture);
            ret *= 0.01f;
            ret = (float)Math.Round(ret, decimals);
            return ret;
        }

        public static string SecondToMinSecFormate(float timer, bool ingoreFirstZero = false)
        {
            return TimeFormatter.SecondToMinSecFormate(timer, ingoreFirstZero);
        }

        public static bool IsCrystal(CostType costType)
        {
            bool result = false;
            // True only for the four CostType values listed; every other cost type gives false.
            if (costType == CostType.powerCrystal || costType == CostType.powerFragment || costType == CostType.powerShard || costType == CostType.darkCrystal)
            {
                result = true;
            }
            return result;
        }

        //int加密算法
        //返回位移后的结果，可重复运算位移前的值
        public static int EncodeInt(int a)
        {
            // Reversible scrambling. All bits are inverted, then bits 0 to 9 are swapped with bits
            // 25 down to 16, pairing 0 with 25, 1 with 24 and so on. A pair is swapped by flipping
            // both bits, which is done only when they differ. Inversion and the swap each undo
            // themselves and commute, so applying this twice returns the input, e.g. 0 encodes to
            // -1 and -1 encodes back to 0.
            a = ~a;
            int digitNum = 32;
            int lowIndex = 0;
            // highIndex starts at 25 and drops once per low bit, ending at 16 after ten steps, so
            // the two bit ranges never overlap.
            int highIndex = digitNum - 7;
            bool lowBit = true;
            bool highBit = true;
            int last = 10;//总数位数
            for (lowIndex = 0; lowIndex < last; lowIndex++)
            {
                lowBit = true;
                highBit = true;

                if ((a & (1 << lowIndex)) != 0)
                {
                    lowBit = false;
                }
                if ((a & (1 << highIndex)) != 0)
                {
                    highBit = false;
                }
                if (lowBit != highBit)
                {
                    a ^= 1 << (lowIndex & 31);
                    a ^= 1 << (highIndex & 31);

                }
                highIndex--;
            }
            return a;
        }

        //对EncodeINT加密的Int值解密
        public static int DecodeInt(int a)
        {
            // Decoding is the same call as encoding, because EncodeInt is its own inverse.
            return EncodeInt(a);
        }

        /// <summary>
        /// Clears stored weapon records; SwitchAccount calls this before the new account's scene is
        /// loaded.
        /// </summary>
        public static void ClearStaleRecord()
        {
            WeaponRecordHelper.ClearWeapon();
        }

        public static float CaclTechProgress(string curPlane)
        {
            return TechRecordMgr.Inst.CaclTechProgress(curPlane);
        }

        /// <summary>
        /// Picks one of six terrains, always different from the terrain currently set in
        /// BeforeGameInfo, drawing again until it differs. If the current terrain is in this list,
        /// five other choices remain, so the loop ends.
        /// </summary>
        public static TerrainNames GenerateRandomTerrain()
        {
            TerrainNames[] terrainAry = new TerrainNames[]
            {
                TerrainNames.HM,
                TerrainNames.HL,
                TerrainNames.XS,
                TerrainNames.HG,
                TerrainNames.HY,
                TerrainNames.DXG
            };

            // Reseeds Unity's global random generator from its own output, which also changes
            // every later UnityEngine.Random result elsewhere in the game.
            UnityEngine.Random.seed = UnityEngine.Random.Range(0, 11000000);
            TerrainNames newTerrain = terrainAry[UnityEngine.Random.Range(0, terrainAry.Length)];

            while (MonoSingleton<BeforeGameInfo>.inst.TerrainName == newTerrain)
            {
                newTerrain = terrainAry[UnityEngine.Random.Range(0, terrainAry.Length)];
            }
            return newTerrain;
        }

        public static string Vector3ToString2(Vector3 vector)
        {
            // Unity's Vector3 formatting gives the parenthesized (x, y, z) form with each
            // component at four decimals.
            return vector.ToString("F4");
        }

        public static Vector3 StringToVector3(string valStr)
        {
            return DataUtil.ParseVector3(valStr);
        }
        
        public static Vector2 StringToVector2(string valStr)
        {
            return DataUtil.ParseVector2(valStr);
        }

        public static Color StringToColor(string str)
        {
            // Expects "(r, g, b, a)": the first and last characters are dropped, the rest is split
            // on commas, and each part is parsed with the invariant culture. That parse accepts
            // the space after each comma, so "(1, 0.5, 0, 1)" gives Color(1, 0.5, 0, 1). Fewer
            // than four parts throws.
            string[] rgbaStr = str.Substring(1, str.Length - 2).Split(',');
            float r = float.Parse(rgbaStr[0], CultureInfo.InvariantCulture);
            float g = float.Parse(rgbaStr[1], CultureInfo.InvariantCulture);
            float b = float.Parse(rgbaStr[2], CultureInfo.InvariantCulture);
            float a = float.Parse(rgbaStr[3], CultureInfo.InvariantCulture);
            Color color = new Color(r, g, b, a);
            return color;
        }

        /// <summary>
        /// 冒泡排序
        /// </summary>
        /// <param name="sortArray">要排序的列表</param>
        /// <param name="comparison">比较方法</param>
        public static void BubbleSort<T>(IList<T> sortArray, Func<T, T, bool> comparison)
        {
            // comparison(a, b) returning true means a belongs after b, and the pair is swapped.
            // isSorted is true when a pass swapped something, so passes repeat until one makes no
            // swap. comparison must return false for equal items, or the passes never end.
            bool isSorted = true;
            do
            {
                isSorted = false;
                for (int i = 0; i < sortArray.Count - 1; i++)
                {
                    if (comparison(sortArray[i], sortArray[i + 1]))
                    {
                        T temp;
                        temp = sortArray[i];
                        sortArray[i] = sortArray[i + 1];
                        sortArray[i + 1] = temp;
                        isSorted = true;
                    }
                }
            } while (isSorted);
        }

        /// <summary>
        /// 快排
        /// </summary>
        /// <param name="sortArray">要排序的列表</param>
        /// <param name="comparison">比较方法</param>
        public static void QuikSort<T>(this IList<T> sortArray, Func<T, T, bool> comparison)
        {
            // Sorts the whole list in place with the same comparison meaning as BubbleSort; an
            // empty or one-element list returns at once.
            QuikSortMethod(sortArray, 0, sortArray.Count - 1, comparison);
        }

        public static void QuikSortMethod<T>(IList<T> sortArray, int left, int right, Func<T, T, bool> comparison)
        {
            if (left < right)
            {
                // Hoare-style partition around the middle element. i moves right past items that
                // belong before the pivot, j moves left past items that belong after it, and
                // out-of-place pairs are swapped until the indices meet. The pivot value stops
                // both scans, which keeps i and j inside the range only if comparison returns
                // false for equal items.
                T pivot = sortArray[(left + right) / 2];
                int i = left - 1;
                int j = right + 1;
                for (; ; )
                {
                    while (comparison(pivot, sortArray[++i])) ;
                    while (comparison(sortArray[--j], pivot)) ;
                    if (i >= j)
                    {
                        break;
                    }

                    Swap(sortArray, i, j);
                }

                // The loop ends with i >= j, so the two calls cover left..i-1 and j+1..right. When
                // i == j, neither scan could pass that element, so it already sits in its final
                // place.
                QuikSortMethod(sortArray, left, i - 1, comparison);
                QuikSortMethod(sortArray, j + 1, right, comparison);
            }
        }
        private static void Swap<T>(IList<T> sortArray, int i, int j)
        {
            T temp = sortArray[i];
            sortArray[i] = sortArray[j];
            sortArray[j] = temp;
        }

        /// <summary>
        /// 把长字符串切成多份小字符串
        /// </summary>
        /// <param name="param">被切的字符串</param>
        /// <param name="splitCnt">要切成多少份</param>
        /// <returns>切成多份的小字符串</returns>
        public static string[] SplitLongParams(string param, int splitCnt)
        {
            // Cuts the string into splitCnt pieces of ceil(length / splitCnt) characters each. The
            // last piece takes whatever remains, and any piece past the end is empty. For example,
            // 7 characters into 3 gives lengths 3, 3 and 1.
            int paramLen = param.Length;
            string[] splitParams = new string[splitCnt];
            int perSegLen = Mathf.CeilToInt((float)paramLen / (float)splitCnt);
            int startIndex = 0;
            for (int i = 0; i < splitCnt; i++)
            {
                int curSegLen = perSegLen;
                if (i == splitCnt - 1)
                {
                    curSegLen = paramLen - startIndex;
                }
                // Stops a middle piece from running past the end when the rounded-up length
                // overshoots. For example, "abcde" into 4 pieces gives "ab", "cd", "e" and "".
                if (startIndex + curSegLen > paramLen)
                {
                    curSegLen = paramLen - startIndex;
                }
                if (startIndex < paramLen)
                {
                    splitParams[i] = param.Substring(startIndex, curSegLen);
                }
                else
                {
                    splitParams[i] = string.Empty;
                }
                startIndex += curSegLen;
            }
            return splitParams;
        }

        /// <summary>
        /// 检测带颜色的名字是否正常
        /// </summary>
        public static bool CheckColoredName(string name ,out string stripedName)
        {
            // Returns true when NGUIText.StripSymbols changed the text, meaning the name held
            // symbols that NGUI strips. The stripped form is handed back through stripedName in
            // both cases.
            stripedName = NGUIText.StripSymbols(name);
            if (stripedName == name)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///  判断是否手机号
        /// </summary>
        public static bool IsPhoneNumber(string phoneNumber)
        {
            // Success comes from the shared RegexPools pattern, so whether the whole string must
            // match depends on that pattern's anchors.
            Match regexScheme = RegexPools.phoneNumberRegex.Match(phoneNumber);

            return regexScheme.Success;
        }

        /// <summary>
        /// 将不包含在exclude里的kv复制到另一个Hashtable里
        /// </summary>
        public static void MergeStringKeysWithExclude(this System.Collections.IDictionary target, System.Collections.IDictionary addHash, List<string> excludeKeys = null)
        {
            // Copies only string keys, overwriting entries already in target; non-string keys are
            // ignored. Nothing happens when addHash is null or equals target. A null excludeKeys
            // copies every string key. For example, adding {"a":1, 2:3} with exclude ["b"] sets
            // only target["a"].
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (var key in addHash.Keys)
            {
                if (key is string)
                {
                    if (excludeKeys != null)
                    {
                        if (!excludeKeys.Contains(key as string))
                        {
                            target[key] = addHash[key];
                        }
                    }
                    else
                    {
                        target[key] = addHash[key];
                    }
                }
            }
        }


        /// <summary>
        /// 获取任意个数字与大写英文字母组合的字符串
        /// </summary>
        /// <param name="count">数字与大写英文字母组合的字符串位数</param>
        /// <returns>返回获取到的字符串</returns>
        public static string GetRandomString(int count)
        {
            // Builds count characters drawn from the ten digits and 26 upper-case letters; a count
            // of zero or less gives an empty string.
            int i;
            string r = String.Empty;
            System.Random ran = new System.Random();
            for (int y = 0; y < count; y++)
            {
                i = ran.Next(); //生成随机数   
                // Next() is never negative, so the remainder is 0..35. Values 0 to 9 become '0' to
                // '9' by adding 48, and 10 to 35 become 'A' to 'Z' by adding 55, e.g. 12 gives 67,
                // which is 'C'.
                i %= 36;  //限制随机数的范围  
                if (i < 10) //获取数字   
                    i += 48;  //48是字符0 
                else//获取A-Z对应的数字  
                    i += 55;   //65是字符A。由于前面i限制10以内，因此+55得到的就是A-Z之间对应的ASCII码 
                r += (char)i; //取得对应ASCII码的字符，作为随机数的组成   
            }
            return r;
        }


        /// <summary>
        /// Coroutine that raises LoadingProgress linearly by addPercentage over useTime seconds,
        /// starting from the value held when it first runs. For example, starting at 0.2 and adding
        /// 0.3 over 2 seconds reads 0.35 after one second and ends at 0.5. Time.time is used, so it
        /// follows scaled game time.
        /// </summary>
        public static System.Collections.IEnumerator LoadingProgressEffect(LoadingModel loadingModel, float useTime, float addPercentage)
        {
            float startTime = Time.time;
            float initProgress = loadingModel.LoadingProgress;
            while (Time.time - startTime < useTime)
            {
                float passTime = Time.time - startTime;
                float timeProgress = passTime / useTime;
                loadingModel.LoadingProgress = initProgress + timeProgress * addPercentage;
                yield return null;
            }
            // Lands on the exact target, because the last frame inside the loop stops short of it.
            // A useTime of zero or less skips the loop and jumps straight to the target.
            loadingModel.LoadingProgress = initProgress + addPercentage;
            yield return null;
        }
    }
}
