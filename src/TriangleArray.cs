/*
 * Keeps a jagged int[][][] inside a ScriptableObject by wrapping each inner level in a
 * serializable class, since Unity does not serialize nested jagged arrays. SetTArrays copies data
 * in and GetTArrays copies it back out.
 */
using UnityEngine;

[System.Serializable]
public class TArray1
{
	public TArray2[] tArray2;
}

[System.Serializable]
public class TArray2
{
	public int[] tArray3;
}

public class TriangleArray : ScriptableObject
{
	//把int[][][]保存到磁盘cache上；
	public TArray1[] tArray;

	public int[][][] GetTArrays()
	{
		// Returns new arrays, so changing the result leaves the stored data untouched.
		int[][][] resArray = new int[tArray.Length][][];
		for (int i = 0; i < tArray.Length; i++)
		{
			int[][] tempArray2 = new int[tArray[i].tArray2.Length][];

			for (int t = 0; t < tempArray2.Length; t++)
			{
				int[] tempArray3 = new int[tArray[i].tArray2[t].tArray3.Length];
				for (int k = 0; k < tempArray3.Length; k++)
				{
					tempArray3[k] = tArray[i].tArray2[t].tArray3[k];
				}
				tempArray2[t] = tempArray3;
			}
			resArray[i] = tempArray2;
		}
		return resArray;
	}

	public void SetTArrays(int[][][] indices)
	{
		// Replaces all previous contents; indices and every inner array must be non-null.
		tArray = new TArray1[indices.Length];
		for (int i = 0; i < indices.Length; i++)
		{
			tArray[i] = new TArray1();
			tArray[i].tArray2 = new TArray2[indices[i].Length];
			for (int j = 0; j < indices[i].Length; j++)
			{
				tArray[i].tArray2[j] = new TArray2();
				tArray[i].tArray2[j].tArray3 = new int[indices[i][j].Length];
				for (int k = 0; k < indices[i][j].Length; k++)
				{
					tArray[i].tArray2[j].tArray3[k] = indices[i][j][k];
				}
			}
		}
	}
}
