/*
 * Reads optional overrides for the streak settings from the "speedlineparam" JSON config, falling
 * back to inspector values for missing keys. BeginSpeedLine starts a coroutine that activates each
 * SpeedLine in turn with a staggered delay and copies the settings to it. StopSpeedLine clears
 * every active flag, so each line finishes its current run and then deactivates itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class SpeedLineManager : MonoBehaviour {
	public SpeedLine[] lines;

	public bool isActive;
	public float moveTime = 0.3f;
	public Color lineColor = Color.white;
	public float num = 1;
	public float gene = 1;
	public int width = 20;
	public float beginPosXMin = 20;
	public float beginPosxMax = 45;
	public float beginPosZMin = 200;
	public float beginPosZMax = 230;
	public int colorGene = 1;
	public int speed = 500;

	public float alphaRadioMax = 0.8f;
	public float alphaRadioMin = 0.6f;

	#region 参数传入
	/// <summary>
	/// Every key is optional; a malformed value throws from Parse, and "enabled" set to false makes
	/// BeginSpeedLine do nothing.
	/// </summary>
	void Awake () {
		string content = ConfigDataHelper.ReadFileContent("speedlineparam");
		Dictionary<string, object> data = Json.Deserialize(content) as Dictionary<string, object>;
		if (data != null)
		{
			if (data.ContainsKey("moveTime"))
			{
				moveTime = System.Single.Parse(data["moveTime"].ToString());
			}
			if (data.ContainsKey("lineColor"))
			{
				lineColor = CYBEVIO.Utils.StringToColor(data["lineColor"].ToString());
			}
			if (data.ContainsKey("num"))
			{
				num = System.Single.Parse(data["num"].ToString());
			}
			if (data.ContainsKey("gene"))
			{
				gene = System.Single.Parse(data["gene"].ToString());
			}
			if (data.ContainsKey("width"))
			{
				width = System.Int32.Parse(data["width"].ToString());
			}
			if (data.ContainsKey("beginPosXMin"))
			{
				beginPosXMin = System.Single.Parse(data["beginPosXMin"].ToString());
			}
			if (data.ContainsKey("beginPosxMax"))
			{
				beginPosxMax = System.Single.Parse(data["beginPosxMax"].ToString());
			}
			if (data.ContainsKey("beginPosZMin"))
			{
				beginPosZMin = System.Single.Parse(data["beginPosZMin"].ToString());
			}
			if (data.ContainsKey("beginPosZMax"))
			{
				beginPosZMax = System.Single.Parse(data["beginPosZMax"].ToString());
			}
			if (data.ContainsKey("colorGene"))
			{
				colorGene = System.Int32.Parse(data["colorGene"].ToString());
			}
			if (data.ContainsKey("speed"))
			{
				speed = System.Int32.Parse(data["speed"].ToString());
			}
			if (data.ContainsKey("alphaRadioMax"))
			{
				alphaRadioMax = System.Single.Parse(data["alphaRadioMax"].ToString());
			}
			if (data.ContainsKey("alphaRadioMin"))
			{
				alphaRadioMin = System.Single.Parse(data["alphaRadioMin"].ToString());
			}
			if (data.ContainsKey("enabled"))
			{
				this.enabled = System.Boolean.Parse(data["enabled"].ToString());
			}
		}
	}
	#endregion

	public void BeginSpeedLine () {
		if (this.enabled) {
			// Started by name so StopSpeedLine can stop it with StopCoroutine("Begin").
			StartCoroutine ("Begin");
		}
	}

	public void StopSpeedLine () {
		isActive = false;
		StopCoroutine ("Begin");
		for (int i = 0; i < lines.Length; i++) {
			SpeedLine line = lines [i];
			line.isActive = false;
		}
	}

	IEnumerator Begin () {
		isActive = true;
		for (int i = 0; i < lines.Length; i++) {
			SpeedLine line = lines [i];
			line.gameObject.SetActive (true);
			line.isActive = true;
			line.BeginMove (moveTime);
			line.color = lineColor;
			line.gene = gene;
			line.width = width;
			line.beginPosxMax = beginPosxMax;
			line.beginPosXMin = beginPosXMin;
			line.beginPosZMax = beginPosZMax;
			line.beginPosZMin = beginPosZMin;
			line.colorGene = colorGene;
			line.speed = speed;
			// Each line gets its own fade factor within the configured range.
			line.alphaRadio = UnityEngine.Random.Range (alphaRadioMin, alphaRadioMax);

			// Lines start staggered: moveTime 0.3 with 10 lines and num 1 gives 0.03 s between
			// starts.
			yield return Yielders.GetWaitForSeconds(moveTime / lines.Length * num);
		}
	}

}
