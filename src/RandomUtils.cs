/*
 * Picks a given number of items from a list at random, weighting each by the matching entry in a
 * list of weights, with or without repeats. The rest is a self-check that runs the picker many
 * times and logs whether the number of picks adds up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class RandomUtils
{
    //每个元素的概率总和必须为>0
    public static  List<T> RandomChoose<T>(List<T> waitForChoose ,List<float> prob , int chooseCnt,bool repeat = true)
    {
        List<T> chosen = new List<T>();
        // A null list, an empty list, or weights of a different length are logged and return an
        // empty list.
        if ((waitForChoose == null) || (prob == null) || (waitForChoose.Count == 0) || (waitForChoose.Count != prob.Count))
        {
            MyDebug.Debug.LogError("invalid args!");
            return chosen;
        }
        bool[] ifChosen = new bool[prob.Count];
        // probSum holds running totals, e.g. weights 1,2,3 give 1,3,6. A draw in the range 0 to s
        // picks the first unpicked index whose total exceeds it, so an index with weight 0 is
        // never picked.
        float[] probSum = new float[prob.Count];
        float s = 0f;
        for (int i = 0; i < prob.Count; i++)
        {
            s += prob[i];
            probSum[i] = s;
            ifChosen[i] = false;
        }
        if (!repeat && chooseCnt > waitForChoose.Count)
        {
            chooseCnt = waitForChoose.Count;
            MyDebug.Debug.LogWarning("chooseCnt is too big!");
        }
        for (int j = 0; j < chooseCnt; j++)
        {
            float oneChanceValue = UnityEngine.Random.Range(0, s);
            for (int k = 0; k < probSum.Length; k++)
            {
                if (!ifChosen[k] && oneChanceValue < probSum[k])
                {
                    // Without repeats, the picked weight is removed from s and from every later
                    // total, which closes its interval. After picking the middle of 1,2,3 the
                    // totals are 1,3,4 and s is 4. Draws below 1 then pick the first item, and
                    // draws from 1 up to 4 pick the last.
                    if (!repeat)
                    {
                        ifChosen[k] = true;
                        s -= prob[k];
                        for (int m = k + 1; m < probSum.Length; m++)
                        {
                            probSum[m] -= prob[k];
                        }
                    }
                    chosen.Add(waitForChoose[k]);
                    break;
                }
            }
        }

        return chosen;
    }

    public static  void UnitTest_RandomChoose()
    {
        Dictionary<string, int> counts = new Dictionary<string, int>();
        List<string> waitForChoose = new List<string>(){ "A","B","C","D"};
        List<float> prob = new List<float>(){10.23f,20.666f,30.5689f,40.0f };

        int testTime = 10000;
        for (int i = 0; i <= waitForChoose.Count; i++)
        {
            foreach (string one in waitForChoose)
            {
                counts[one] = 0;
            }
            for (int j = 0; j < testTime; j++)
            {
                var resList = RandomChoose(waitForChoose, prob, i, false);
                foreach (string one in resList)
                {
                    counts[one]++;
                }
            }

            int resCnt = 0;
            foreach (string one in waitForChoose)
            {
                resCnt += counts[one];
            }
            // Only the count of picks is checked, i per run. How often each item appears is not
            // compared with its weight.
            if (resCnt == testTime * i)
            {
                MyDebug.Debug.LogWarning("pass Test");
            }
            else
            {
                MyDebug.Debug.LogError("Test Error");
            }


        }
    }
}
