/*
 * Builds a lookup from building position id to scene by reading the mapPosCfg JSON object, whose
 * values start with a scene number before the first comma. GetScene answers from it, falling back
 * to HL.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 地图建筑位置配置管理类
/// </summary>
public class MapBuildingCfgMgr : DataMgrSingleton<MapBuildingCfgMgr>
{
    //场景字典已建筑位置号做为KEY,场景名称浙位(TerrainNames)为value
    Dictionary<string, TerrainNames> sceneDic = new Dictionary<string, TerrainNames>();

    public MapBuildingCfgMgr()
    { }

    protected override void LoadConfig()
    {
        //读取场景配置文件
        LoadCfgScene();
    }

    /// <summary>
    /// 读取场景文件
    /// </summary>
    private void LoadCfgScene()
    {
        sceneDic.Clear();

        // Any parse failure, such as a value without a comma or a non-numeric prefix, is logged
        // and stops the loop, keeping only entries read before it.
        try
        {
            string jsonContent = ConfigDataHelper.ReadFileContent("mapPosCfg");
            Dictionary<string, object> json = MiniJSON.Json.Deserialize(jsonContent) as Dictionary<string, object>;
            //遍历所有数据
            foreach (KeyValuePair<string, object> keyValue in json)
            {
                string posId = keyValue.Key;
                string content = keyValue.Value.ToString();
                // For a value "2,10" the text before the comma gives scene number 2; numbers not
                // defined in TerrainNames are skipped.
                string sceneNoStr = content.Substring(0, content.IndexOf(','));
                int sceneNo = Int32.Parse(sceneNoStr);
                if (Enum.IsDefined(typeof(TerrainNames), sceneNo))
                {
                    sceneDic[posId] = (TerrainNames)sceneNo;
                }
            }
        }
        catch (Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    /// <summary>
    /// 根据建筑位置号获取场景
    /// </summary>
    /// <param name="posId"></param>
    /// <returns></returns>
    public TerrainNames GetScene(String posId)
    {
        TerrainNames scene = TerrainNames.HL;
        if (!sceneDic.TryGetValue(posId, out scene))
        {
            MyDebug.Debug.LogError("位置为定义场景: " + posId);
            scene = TerrainNames.HL;
        }

        return scene;
    }
}
