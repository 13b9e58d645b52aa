/*
 * Loads per-figure portrait settings from the "storyDialogTweenCfg" JSON config into a dictionary
 * and hands them out by FigureTextureEnum value. LoadConfig rebuilds the whole dictionary on each
 * call. GetCfgItem looks entries up by the enum member's name, so JSON keys must match those names
 * exactly.
 */
using UnityEngine;
using System.Collections.Generic;

using MiniJSON;

/// <summary>
/// 图片角色
/// </summary>
public enum FigureTextureEnum
{
	Null,	// 没有图片
	/// <summary>
	/// None shares Null's underlying value, so the two compare equal and either one makes
	/// StoryDialogTweenCtl.SetFigureTexture skip the portrait.
	/// </summary>
	None = Null,
	Teammate_Female, Boss, Boss_Common, Boss_Rare, Boss_Epic, Challenge, ChallengeSmall, Infinite, InfiniteSmall,

	// 测试图片
	figure_jingxiongxiaowei,
	figure_qingcha,
}

/// <summary>
/// 剧情对话人物texture配置项管理类
/// </summary>
public class StoryDialogTweenCfgMgr : DataMgrSingleton<StoryDialogTweenCfgMgr>
{
	/// <summary>
	/// 剧情对话人物texture配置项
	/// </summary>
	public class StoryDialogTweenCfgItem {
		/// <summary>
		/// texture 名称
		/// </summary>
		public string textureName;

		/// <summary>
		/// texture 尺寸
		/// </summary>
		public Vector2 textureSize;

		/// <summary>
		/// 对话框 左下角位置
		/// </summary>
		public Vector3 figureTextureAnchorLeft;

		/// <summary>
		/// 对话框 右下角位置
		/// </summary>
		public Vector3 figureTextureAnchorRight;

		public override string ToString ()
		{
			return string.Format ("[StoryDialogTweenCfgItem: textureName={0}, textureSize={1}, figureTextureAnchorLeft={2}, figureTextureAnchorRight={3}]", textureName, textureSize, figureTextureAnchorLeft, figureTextureAnchorRight);
		}
	}



	/// <summary>
	/// 图片 <=> 配置
	/// </summary>
	private Dictionary<string, StoryDialogTweenCfgItem> dataDic = new Dictionary<string, StoryDialogTweenCfgItem> ();
	
	protected override void LoadConfig ()
	{
		// Clearing first means a reload drops figures that were removed from the JSON.
		dataDic.Clear();

		string str = ConfigDataHelper.ReadFileContent ("storyDialogTweenCfg");
		var dicData = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;

		foreach(KeyValuePair<string, object> fc in dicData){
			string strFigureTex = fc.Key;
			Dictionary<string, object> figureTexture = fc.Value as Dictionary<string, object>;

			StoryDialogTweenCfgItem item = new StoryDialogTweenCfgItem();
			item.textureName = DataUtil.TryGetString(figureTexture, "texture", string.Empty);
			item.textureSize = DataUtil.TryGetVector2(figureTexture, "textureSize", Vector2.zero);
			// The left anchor is read as a Vector2 and widened to Vector3 with z set to 0, while
			// the right anchor is read as a full Vector3. Missing fields fall back to an empty
			// string or zero vectors.
			item.figureTextureAnchorLeft = DataUtil.TryGetVector2(figureTexture, "textureAnchorLeft", Vector2.zero);
			item.figureTextureAnchorRight = DataUtil.TryGetVector3(figureTexture, "textureAnchorRight", Vector3.zero);

			dataDic[strFigureTex] = item;
		}
	}

	public StoryDialogTweenCfgItem GetCfgItem(FigureTextureEnum figureTexture){
		// The key is the member name, e.g. FigureTextureEnum.Boss looks up "Boss".
		string keyName = figureTexture.ToString();
		StoryDialogTweenCfgItem item = null;

		// A missing entry logs an error and yields null, which callers must check.
		if(! dataDic.TryGetValue(keyName, out item)){
			Debug.LogError(figureTexture + " not config tween args");
			item = null;
		}

		return item;
	}
}
