/*
 * Reads and writes whole text files and logs failures instead of throwing. Reads return null and
 * saves return false when an exception occurs. The IgnoreSuffix variants try each extension in
 * ConfigFileExt in order and use the first file that exists, which is how ConfigDataHelper finds
 * local config files.
 */
using System;
using System.IO;
using MyDebug;

public class TextFileHelper
{
    public TextFileHelper() { }

    /// <summary>
    /// Tried in this order, so for path cfg with both cfg.txt and cfg.xml present, cfg.txt wins;
    /// the empty entry matches the bare path last.
    /// </summary>
    private static readonly string[] ConfigFileExt = new string[] { ".txt", ".xml", ".json", string.Empty };

    /// <summary>
    /// 保存文本到文件
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool SaveTextToFile(string _filePath, string _text)
    {
        bool savedResult = false;
        FileStream fileStream = null;
        TextWriter textWriter = null;

        try
        {
            // OpenOrCreate keeps an existing file, so SetLength(0) is needed to drop old bytes
            // that a shorter text would otherwise leave behind.
            fileStream = File.Open(_filePath, FileMode.OpenOrCreate);
            fileStream.SetLength(0);
            textWriter = new StreamWriter(fileStream);
            textWriter.Write(_text);

            // Closing the writer flushes the text; savedResult becomes true only after both closes
            // succeed.
            if (textWriter != null)
                textWriter.Close();

            if (fileStream != null)
                fileStream.Close();

            savedResult = true;
        }
        catch (Exception e)
        {
            Debug.Log(e);
            Debug.LogError("SaveTextToFile ERROR:" + _filePath);

            // Closing again on the error path releases the handle, and the failed save returns
            // false.
            if (textWriter != null)
                textWriter.Close();

            if (fileStream != null)
                fileStream.Close();
        }

        return savedResult;
    }

    /// <summary>
    /// 读文件成文本
    /// </summary>
    /// <param name="_filePath"></param>
    /// <returns></returns>
    public static string ReadTextFromFile(string _filePath)
    {
        string txt = null;
        FileStream fileStream = null;
        TextReader textReader = null;

        try
        {
            // Opens read-only with FileMode.Open, so a missing file throws and the method logs and
            // returns null.
            fileStream = File.Open(_filePath, FileMode.Open, FileAccess.Read);
            textReader = new StreamReader(fileStream);
            txt = textReader.ReadToEnd();

            if (textReader != null)
                textReader.Close();

            if (fileStream != null)
                fileStream.Close();
        }
        catch (Exception e)
        {
            Debug.Log(e);
            Debug.LogError("ReadTextToFile ERROR:" + _filePath);

            if (textReader != null)
                textReader.Close();

            if (fileStream != null)
                fileStream.Close();
        }

        return txt;
    }

    /// <summary>
    /// 忽略扩展名读文件成文本
    /// </summary>
    /// <param name="_filePath"></param>
    /// <returns></returns>
    public static string ReadTextFromFileIgnoreSuffix(string _filePath)
    {
        string txt = null;
        FileStream fileStream = null;
        TextReader textReader = null;

        try
        {
            foreach (string ext in ConfigFileExt)
            {
                string fullPath = _filePath + ext; ;
                // Checks existence first, so when nothing matches, fileStream stays null and the
                // method returns null without logging.
                if (File.Exists(fullPath))
                {
                    fileStream = File.Open(fullPath, FileMode.Open, FileAccess.Read);
                    break;
                }
            }

            if (fileStream != null)
            {
                textReader = new StreamReader(fileStream);
                txt = textReader.ReadToEnd();
            }

            if (textReader != null)
                textReader.Close();

            if (fileStream != null)
                fileStream.Close();
        }
        catch (Exception e)
        {
            Debug.LogException(e);

            if (textReader != null)
                textReader.Close();

            if (fileStream != null)
                fileStream.Close();
        }

        return txt;
    }

    public static bool IsFileExist(string filePath)
    {
        return File.Exists(filePath);
    }

    public static bool IsFileExistIgnoreSuffix(string filePath)
    {
        // Becomes true as soon as any candidate path exists, following the same lookup order as
        // ReadTextFromFileIgnoreSuffix.
        bool result = false;
        foreach (string ext in ConfigFileExt)
        {
            string fullPath = filePath + ext; ;
            if (File.Exists(fullPath))
            {
                result = true;
                break;
            }
        }
        return result;
    }
}
