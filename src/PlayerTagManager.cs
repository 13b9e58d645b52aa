/*
 * Converts a numeric id to a tag of letters and digits and back. Encode pads the id to at least 8
 * digits and replaces each digit with a random character from that digit's list, so one id has
 * many valid tags. Decode maps each character back to the key whose list contains it and parses
 * the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTagManager
{
    private static Dictionary<char, List<char>> EncodeArray = new Dictionary<char, List<char>>(){
        {'0', new List<char>(){ '1', '3', '8', 'Z', 'C', 'V', 'U'} },
        {'1', new List<char>(){ 'B', 'X', 'S', 'Q'}},
        {'2', new List<char>(){ 'E', 'R', 'T'}},
        {'3', new List<char>(){ 'K', 'Y', 'O'}},
        {'4', new List<char>(){ '4', '2', '0'}},
        {'5', new List<char>(){ '5', '7'}},
        {'6', new List<char>(){ '6', '9'}},
        {'7', new List<char>(){ 'G', 'D', 'W', 'P'}},
        {'8', new List<char>(){ 'F', 'N', 'A'}},
        {'9', new List<char>(){ 'M', 'L'}}
    };

    public static int Decode(string playTag)
    {
        char[] cs = playTag.ToCharArray();
        for (int i = 0; i < cs.Length; i++)
        {
            foreach (var kvp in EncodeArray)
            {
                // The first key whose list holds the character wins; characters found in no list
                // stay unchanged.
                if (kvp.Value.Contains(cs[i]))
                {
                    cs[i] = kvp.Key;
                    break;
                }
            }
        }
        
        int id = 0;
        // An unparsable result leaves id at 0.
        int.TryParse(new string(cs), out id);

        return id;
    }

    public static string Encode(int id)
    {
        string tmpTag = id.ToString();
        if (tmpTag.Length < 8)
        {//不足不够八位前补0，干扰字母
            // An id of 42 becomes "00000042" before each digit is mapped.
            tmpTag = tmpTag.PadLeft(8, '0');
        }

        Debug.Log(tmpTag);

        char[] cs = new char[tmpTag.Length];
        for (int i = 0; i < tmpTag.Length; i++) {
            // Each key is a digit character; a negative id produces '-', which has no entry, and
            // the indexer throws.
            List<char> mapping = EncodeArray[tmpTag[i]];
            cs[i] = mapping[Random.Range(0, mapping.Count)];
        }

        return new string(cs);
    }
}
