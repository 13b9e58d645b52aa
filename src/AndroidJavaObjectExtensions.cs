/*
 * Extension methods that let Lua scripts run through xLua call Java methods and read or write Java
 * fields on Unity's AndroidJavaObject, with the Java return or field type fixed by which C# method
 * is chosen. Each method takes an isStatic flag that routes to Unity's static or instance JNI
 * accessors. Call methods first pass their argument array through ConverInt64ToInt32, so boxed
 * 64-bit integers that fit in 32 bits reach Java as int. Get and Set methods skip that step,
 * because the field value type is fixed by the method. Two helpers return a fetched Java byte[] as
 * a hex string, and one wraps a byte[] in a Java input stream.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Tagged with xLua's LuaCallCSharp attribute; every method is an extension on AndroidJavaObject,
/// so AndroidJavaClass values, which derive from it, can use them as well.
/// </summary>
[LuaCallCSharp(GenFlag.No)]
public static class AndroidJavaObjectExtensions
{
    /// <summary>
    /// ToLua 这个插件对于android 中多态的支持不是很好。
    /// 当CS heap中的c#对象传递到lua端那么C#对象就会对应转为相应的lua类型的userdata值。而关于userdata的类型相关的匹配都是以静态类型为准。
    /// 例如在CS中小于32字段的int值其实都是int32位的C#类型。but... 调用java method 时，AndroidJavaObject.CallStatic/AndroidJavaObject.Call 支持的将int值list如下：
    /// （1）byte、short、int -- Java type int
    /// （2）long  -- Java type long
    /// （3）float -- Java type float
    /// （4）double  -- Java type double
    /// （5）bool  -- Java type boolean
    /// （6）string  -- Java type String
    /// 但是在lua端所有number类型都是当做double处理的，只要argument为number类型都会被匹配成double类型，显然与java真实的API不匹配，就Crash啦。可以用如下的代码解决
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public static List<Type> LuaCallCSharp =
        new List<Type>
        {
            typeof(AndroidJavaClass),
            typeof(AndroidJavaObject),
            typeof(AndroidJavaProxy),
            typeof(AndroidJavaRunnable),
            typeof(AndroidJNIHelper),
            typeof(AndroidJNI)
        };

    /// <summary>
    /// Rewrites the caller's array in place and returns that same array. Only elements boxed as
    /// Int64 whose value lies in the Int32 range become boxed Int32. For example, 5L becomes 5 and
    /// -1L becomes -1, while 3000000000L stays a long. Doubles, floats, strings and Java objects
    /// pass through unchanged. An empty array returns at once.
    /// </summary>
    static object[] ConverInt64ToInt32(params object[] args)
    {
        for (int i = 0; i < args.Length; ++i)
        {
            // The type test runs first, so the two unboxing casts that follow can never meet a
            // non-Int64 element. The range check keeps out-of-range values from throwing
            // OverflowException in Convert.ToInt32.
            if (args[i] is Int64 && (Int64)args[i] >= Int32.MinValue && (Int64)args[i] <= Int32.MaxValue)
            {
                // Replaces the element with a boxed int. Unity builds the JNI signature from each
                // argument's runtime type, so this element now maps to Java int.
                args[i] = Convert.ToInt32(args[i]);
            }
        }
        // Callers also assign this back to args, though the elements of the original array are
        // already changed.
        return args;
    }


    public static AndroidJavaObject CallAndroidJavaObject(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        // The conversion must happen before dispatch, because CallStatic and Call read the
        // argument types when they look up the Java method.
        args = ConverInt64ToInt32(args);

        // isStatic chooses CallStatic, which looks up a static Java method, or Call, which invokes
        // an instance method. The generic type argument sets the expected Java return type, here a
        // Java object wrapped as AndroidJavaObject.
        return (isStatic)
            ? obj.CallStatic<AndroidJavaObject>(method, args)
            : obj.Call<AndroidJavaObject>(method, args);
    }

    public static AndroidJavaClass CallAndroidJavaClass(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        // Same conversion as the other Call helpers; the result is wrapped as AndroidJavaClass
        // instead of AndroidJavaObject.
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<AndroidJavaClass>(method, args)
            : obj.Call<AndroidJavaClass>(method, args);
    }

    /// <summary>
    /// Returns a Java int. The Java method must actually return int, or the JNI lookup by signature
    /// will not match.
    /// </summary>
    public static int CallInt(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        // A Lua value that arrives as a boxed long, such as 7L, is sent as int 7 here.
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<int>(method, args)
            : obj.Call<int>(method, args);
    }

    public static bool CallBoolean(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<bool>(method, args)
            : obj.Call<bool>(method, args);
    }

    public static byte CallByte(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<byte>(method, args)
            : obj.Call<byte>(method, args);
    }

    public static short CallShort(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<short>(method, args)
            : obj.Call<short>(method, args);
    }

    /// <summary>
    /// The return type is long, but the arguments are still narrowed by ConverInt64ToInt32. An
    /// argument of 10L is therefore passed as Java int, while 5000000000L stays long.
    /// </summary>
    public static long CallLong(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<long>(method, args)
            : obj.Call<long>(method, args);
    }

    public static float CallFloat(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<float>(method, args)
            : obj.Call<float>(method, args);
    }

    public static double CallDouble(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<double>(method, args)
            : obj.Call<double>(method, args);
    }

    /// <summary>
    /// Returns the Java String result converted to a C# string.
    /// </summary>
    public static string CallString(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<string>(method, args)
            : obj.Call<string>(method, args);
    }

    /// <summary>
    /// Returns each element of a Java object array wrapped as its own AndroidJavaObject.
    /// </summary>
    public static AndroidJavaObject[] CallAndroidJavaObjectArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<AndroidJavaObject[]>(method, args)
            : obj.Call<AndroidJavaObject[]>(method, args);
    }

    public static AndroidJavaClass[] CallAndroidJavaClassArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<AndroidJavaClass[]>(method, args)
            : obj.Call<AndroidJavaClass[]>(method, args);
    }

    public static int[] CallIntArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<int[]>(method, args)
            : obj.Call<int[]>(method, args);
    }

    public static bool[] CallBooleanArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<bool[]>(method, args)
            : obj.Call<bool[]>(method, args);
    }

    /// <summary>
    /// Returns the raw bytes of a Java byte[] result copied into a C# byte array.
    /// </summary>
    public static byte[] CallByteArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<byte[]>(method, args)
            : obj.Call<byte[]>(method, args);
    }

    /// <summary>
    /// Calls the Java method for a byte[] and returns its bytes as hex text, two characters per
    /// byte. For example, bytes 0x0A and 0xFF give "0aff".
    /// </summary>
    public static string CallByteArrayToString(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        // Narrowing is applied before the byte[] call below, just as in the plain Call helpers.
        args = ConverInt64ToInt32(args);

        // Looks up Apache Commons Codec's Hex class by its Java name. That class must be present
        // in the app's Java classpath at runtime for the lookup and the encodeHex call to work.
        AndroidJavaClass aObj = new AndroidJavaClass("org.apache.commons.codec.binary.Hex");
        // The byte[] is fetched from obj and then passed back into Java as the single argument of
        // Hex.encodeHex. The resulting char[] is handed to the java.lang.String constructor that
        // takes a char array. isStatic only decides how the bytes are fetched; encodeHex itself is
        // always called statically.
        AndroidJavaObject aargumentObj = new AndroidJavaObject(
            "java/lang/String",
            new object[] {
                (isStatic)
                    ? aObj.CallStatic<char[]>(
                    "encodeHex",
                    new object[] {obj.CallStatic<byte[]>(method, args)}
                )
                    : aObj.CallStatic<char[]>(
                    "encodeHex",
                    new object[] {obj.Call<byte[]>(method, args)}
                    ) 
            }
        );
        // toString on the new Java String gives the hex text back to C# as a string.
        var retVal = aargumentObj.Call<string>(
            "toString"
        );
        return retVal;
    }

    public static short[] CallShortArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<short[]>(method, args)
            : obj.Call<short[]>(method, args);
    }

    /// <summary>
    /// Same dispatch as the other array helpers, returning Java long[] as a C# long array.
    /// </summary>
    public static long[] CallLongAray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<long[]>(method, args)
            : obj.Call<long[]>(method, args);
    }

    public static float[] CallFloatArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<float[]>(method, args)
            : obj.Call<float[]>(method, args);
    }

    public static double[] CallDoubleArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<double[]>(method, args)
            : obj.Call<double[]>(method, args);
    }

    /// <summary>
    /// Returns a Java String[] as a C# string array.
    /// </summary>
    public static string[] CallStringArray(
        this AndroidJavaObject obj,
        string method,
        bool isStatic,
        params object[] args
        )
    {
        args = ConverInt64ToInt32(args);

        return (isStatic)
            ? obj.CallStatic<string[]>(method, args)
            : obj.Call<string[]>(method, args);
    }

    /// <summary>
    /// get field data from a AndroidJava Object.
    /// </summary>
    /// <param name="fieldName">field name</param>
    /// <param name="isStatic">is static field</param>
    public static AndroidJavaObject GetAndroidJavaObject(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false)
    {
        // No argument conversion is done for field access. isStatic chooses GetStatic, which reads
        // a static field, or Get, which reads an instance field on obj. isStatic defaults to
        // false, so callers that omit it read an instance field.
        return (isStatic)
            ? obj.GetStatic<AndroidJavaObject>(fieldName)
            : obj.Get<AndroidJavaObject>(fieldName);
    }

    public static AndroidJavaClass GetAndroidJavaClass(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<AndroidJavaClass>(fieldName)
            : obj.Get<AndroidJavaClass>(fieldName);
    }

    public static int GetInt(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        // The field must be declared int in Java, because the generic type sets the JNI field
        // signature used for the lookup.
        return (isStatic)
            ? obj.GetStatic<int>(fieldName)
            : obj.Get<int>(fieldName);
    }

    public static bool GetBoolean(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<bool>(fieldName)
            : obj.Get<bool>(fieldName);
    }

    public static byte GetByte(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<byte>(fieldName)
            : obj.Get<byte>(fieldName);
    }

    public static short GetShort(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<short>(fieldName)
            : obj.Get<short>(fieldName);
    }

    public static long GetLong(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        // Reads a Java long field; there is no narrowing here, unlike the Call helpers.
        return (isStatic)
            ? obj.GetStatic<long>(fieldName)
            : obj.Get<long>(fieldName);
    }

    public static float GetFloat(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<float>(fieldName)
            : obj.Get<float>(fieldName);
    }

    public static double GetDouble(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<double>(fieldName)
            : obj.Get<double>(fieldName);
    }

    public static string GetString(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        // Reads a Java String field as a C# string.
        return (isStatic)
            ? obj.GetStatic<string>(fieldName)
            : obj.Get<string>(fieldName);
    }

    public static AndroidJavaObject[] GetAndroidJavaObjectArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        // Each element of the Java object array field comes back wrapped as an AndroidJavaObject.
        return (isStatic)
            ? obj.GetStatic<AndroidJavaObject[]>(fieldName)
            : obj.Get<AndroidJavaObject[]>(fieldName);
    }

    public static AndroidJavaClass[] GetAndroidJavaClassArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<AndroidJavaClass[]>(fieldName)
            : obj.Get<AndroidJavaClass[]>(fieldName);
    }

    public static int[] GetIntArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<int[]>(fieldName)
            : obj.Get<int[]>(fieldName);
    }

    public static bool[] GetBooleanArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<bool[]>(fieldName)
            : obj.Get<bool[]>(fieldName);
    }

    public static byte[] GetByteArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<byte[]>(fieldName)
            : obj.Get<byte[]>(fieldName);
    }

    /// <summary>
    /// Field version of CallByteArrayToString. It reads a byte[] field instead of calling a method,
    /// and produces the same lowercase hex string, two characters per byte.
    /// </summary>
    public static string GetByteArrayToString(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        // Like CallByteArrayToString, this relies on Apache Commons Codec's Hex class being
        // loadable at runtime.
        AndroidJavaClass aObj = new AndroidJavaClass("org.apache.commons.codec.binary.Hex");
        // The byte[] is read through GetStatic or Get depending on isStatic, then hex-encoded in
        // Java and wrapped in a java.lang.String.
        AndroidJavaObject aargumentObj = new AndroidJavaObject(
            "java/lang/String",
            new object[] {
                (isStatic)
                    ? aObj.CallStatic<char[]>(
                    "encodeHex",
                    new object[] {obj.GetStatic<byte[]>(fieldName)}
                )
                    : aObj.CallStatic<char[]>(
                    "encodeHex",
                    new object[] {obj.Get<byte[]>(fieldName)}
                    ) 
            }
        );
        var retVal = aargumentObj.Call<string>(
            "toString"
        );
        return retVal;
    }

    public static short[] GetShortArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<short[]>(fieldName)
            : obj.Get<short[]>(fieldName);
    }

    public static long[] GetLongAray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        // Reads a Java long[] field as a C# long array.
        return (isStatic)
            ? obj.GetStatic<long[]>(fieldName)
            : obj.Get<long[]>(fieldName);
    }

    public static float[] GetFloatArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<float[]>(fieldName)
            : obj.Get<float[]>(fieldName);
    }

    public static double[] GetDoubleArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        return (isStatic)
            ? obj.GetStatic<double[]>(fieldName)
            : obj.Get<double[]>(fieldName);
    }

    public static string[] GetStringArray(
        this AndroidJavaObject obj,
        string fieldName,
        bool isStatic = false
        )
    {
        // Reads a Java String[] field as a C# string array.
        return (isStatic)
            ? obj.GetStatic<string[]>(fieldName)
            : obj.Get<string[]>(fieldName);
    }

    /// <summary>
    /// set a field for an AndroidJava Object.
    /// </summary>
    /// <param name="fieldName">field name</param>
    /// <param name="val">value set to the field</param>
    /// <param name="isStatic">is static field</param>
    public static void SetAndroidJavaObject(
        this AndroidJavaObject obj,
        string fieldName,
        AndroidJavaObject val,
        bool isStatic = false
        )
    {
        // isStatic picks SetStatic for a static field or Set for an instance field on obj. The
        // declared parameter type fixes the JNI field type, so val needs no Int64 narrowing.
        if (isStatic)
        {
            obj.SetStatic<AndroidJavaObject>(fieldName, val);
        }
        else
        {
            obj.Set<AndroidJavaObject>(fieldName, val);
        }
    }

    public static void SetAndroidJavClass(
        this AndroidJavaObject obj,
        string fieldName,
        AndroidJavaClass val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            obj.SetStatic<AndroidJavaClass>(fieldName, val);
        }
        else
        {
            obj.Set<AndroidJavaClass>(fieldName, val);
        }
    }

    public static void SetInt(
        this AndroidJavaObject obj,
        string fieldName,
        int val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            // val is typed int, so the target Java field must be int.
            obj.SetStatic<int>(fieldName, val);
        }
        else
        {
            obj.Set<int>(fieldName, val);
        }
    }

    public static void SetBoolean(
        this AndroidJavaObject obj,
        string fieldName,
        bool val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            obj.SetStatic<bool>(fieldName, val);
        }
        else
        {
            obj.Set<bool>(fieldName, val);
        }
    }

    public static void SetByte(
        this AndroidJavaObject obj,
        string fieldName,
        byte val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            // Writes a Java byte field. The C# parameter is byte, so values outside 0 to 255
            // cannot be passed in.
            obj.SetStatic<byte>(fieldName, val);
        }
        else
        {
            obj.Set<byte>(fieldName, val);
        }
    }

    public static void SetShort(
        this AndroidJavaObject obj,
        string fieldName,
        short val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            obj.SetStatic<short>(fieldName, val);
        }
        else
        {
            obj.Set<short>(fieldName, val);
        }
    }

    public static void SetLong(
        this AndroidJavaObject obj,
        string fieldName,
        long val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            // Writes a Java long field at full 64-bit width; no narrowing applies on this path.
            obj.SetStatic<long>(fieldName, val);
        }
        else
        {
            obj.Set<long>(fieldName, val);
        }
    }

    public static void SetFloat(
        this AndroidJavaObject obj,
        string fieldName,
        float val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            obj.SetStatic<float>(fieldName, val);
        }
        else
        {
            obj.Set<float>(fieldName, val);
        }
    }

    public static void SetDouble(
        this AndroidJavaObject obj,
        string fieldName,
        double val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            obj.SetStatic<double>(fieldName, val);
        }
        else
        {
            obj.Set<double>(fieldName, val);
        }
    }

    public static void SetString(
        this AndroidJavaObject obj,
        string fieldName,
        string val,
        bool isStatic = false
        )
    {
        if (isStatic)
        {
            // Writes a Java String field from a C# string.
            obj.SetStatic<String>(fieldName, val);
        }
        else
        {
            obj.Set<String>(fieldName, val);
        }
    }

    /// <summary>
    /// Calls the instance method toByteArray with no arguments on obj, so obj must expose that
    /// method returning byte[]. The bytes are copied into C# and then passed to the
    /// java.io.ByteArrayInputStream constructor, so the returned stream reads a snapshot of the
    /// data taken at this call.
    /// </summary>
    public static AndroidJavaObject GetByteArrayInputStream(this AndroidJavaObject obj)
    {
        return new AndroidJavaObject(
            "java.io.ByteArrayInputStream",
            new object[] { obj.CallByteArray("toByteArray", false) }
        );
    }
}
