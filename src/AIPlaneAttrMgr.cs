/*
 * Loads per-AI plane attribute records from XML, plus per-nature attribute scale factors from
 * JSON, and answers lookups on both. The XML attrOrder element fixes which PlaneAttrType each
 * position in a record's comma-separated attr string stands for. Each child of attrDetail then
 * becomes one AIPlaneAttr. Every mode-specific getter resolves through GetAttr by AI id, and
 * GetAttr falls back to the first record when the id is not found.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using MiniJSON;
using System;
using CYBEVIO;
using MyDebug;

public class  AIPlaneAttrMgr : DataMgrSingleton<AIPlaneAttrMgr>
{
    private List<AIPlaneAttr> attrList = new List<AIPlaneAttr>();
	private Dictionary<PlaneNature, Dictionary<PlaneAttrType, float>> extraAttrDic = new Dictionary<PlaneNature, Dictionary<PlaneAttrType, float>>();

    protected override void LoadConfig()
    {
        LoadAIPlaneAttr();
		LoadAiPlaneExtraAttr();
    }

    private void LoadAIPlaneAttr()
    {
        string filePath = ConfigDataHelper.ReadFileContent("aiPlaneAttr");
        XDocument xDoc = XDocument.Parse(filePath);

        // First() throws when there is no attrOrder element. Its names must parse as
        // PlaneAttrType.
        XElement attrOrderElem = xDoc.Root.Elements().Where(item => item.Name.ToString() == "attrOrder").First();
        String[] cpPropertiesArr = attrOrderElem.Value.Split(new Char[1] { ',' });
        PlaneAttrType[] propOrderArr = new PlaneAttrType[cpPropertiesArr.Length];
        for (int i = 0; i < cpPropertiesArr.Length; i++)
        {
            propOrderArr[i] = (PlaneAttrType)Enum.Parse(typeof(PlaneAttrType), cpPropertiesArr[i]);
        }

        string[] nodeNameArr = { "attrDetail"};
        // This array runs parallel to nodeNameArr, so the records of each node go into the list at
        // the same index.
        List<AIPlaneAttr>[] cpListArr = { attrList };
        for (int t = 0; t < nodeNameArr.Length; t++)
        {
            string useNodeName = nodeNameArr[t];
            List<AIPlaneAttr> useList = cpListArr[t];

            XElement useNode = xDoc.Root.Elements().Where(item => item.Name.ToString() == useNodeName).First();
            foreach (XElement item in useNode.Elements())
            {
                AIPlaneAttr data = new AIPlaneAttr();
                data.PlaneCodeList = DataUtil.ParseStringList(item.Attribute("plane").Value, '|');
                data.AiID = int.Parse(item.Attribute("id").Value);
                data.MissileID = int.Parse(item.Attribute("missile").Value);
                data.CannonID = int.Parse(item.Attribute("cannon").Value);
                data.Gold = int.Parse(item.Attribute("gold").Value);
                // Only the exact string "1" turns the extra-attribute scaling on.
                data.UseExtraAttrScale = item.Attribute("x").Value == "1" ? true : false;

                // The i-th value is stored under the i-th attrOrder name. A repeated name in
                // attrOrder makes Add throw.
                string[] arr = item.Attribute("attr").Value.Split(new Char[1] { ',' });
                Dictionary<PlaneAttrType, float> propDic = new Dictionary<PlaneAttrType, float>();
                for (int i = 0; i < arr.Length; i++)
                {
                    float cpValue = float.Parse(arr[i], System.Globalization.CultureInfo.InvariantCulture);
                    PlaneAttrType cpType = propOrderArr[i];
                    propDic.Add(cpType, cpValue);
                }
                data.Attr = propDic;

                useList.Add(data);
            }
        }

    }

	/// <summary>
	/// Top-level keys are PlaneNature names and inner keys are PlaneAttrType names, each mapped to
	/// a scale. Any error is logged, and natures stored before the error stay in the table.
	/// </summary>
	private void LoadAiPlaneExtraAttr(){
		try {
			extraAttrDic.Clear ();
			string filePath = ConfigDataHelper.ReadFileContent ("aiPlaneExtraAttr");
			Dictionary<string, object> jsonDic = Json.Deserialize (filePath) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> cur0 in jsonDic) {
				PlaneNature planeNature = (PlaneNature)Enum.Parse (typeof(PlaneNature), cur0.Key);
				Dictionary<PlaneAttrType, float> attrTypeDic = new Dictionary<PlaneAttrType, float> ();

				Dictionary<string, object> subJsonDic = cur0.Value as Dictionary<string, object>;
				foreach (KeyValuePair<string, object> cur1 in subJsonDic) {
					PlaneAttrType attrType = (PlaneAttrType)Enum.Parse (typeof(PlaneAttrType), cur1.Key);
					float scale = float.Parse (cur1.Value.ToString ());

					attrTypeDic [attrType] = scale;
				}

				extraAttrDic [planeNature] = attrTypeDic;
			}


		} catch (Exception e) {
			MyDebug.Debug.LogError (e);
		}
	}

    /// <summary>
    /// Returns the first record with a matching AiID, otherwise attrList[0].
    /// </summary>
    public AIPlaneAttr GetAttr(int aiID) {
        AIPlaneAttr targetAttr = null;
        for (int i = 0; i < attrList.Count; i++) {
            if (attrList[i].AiID == aiID){
                targetAttr = attrList[i];
                break;
            }    
        }

        if (targetAttr == null){
            targetAttr = attrList[0];
        }

        return targetAttr;
    }

	/// <summary>
	/// Returns 1 when the nature, its table or the attribute is absent.
	/// </summary>
	public float GetExtraAttrScale(PlaneNature nature, PlaneAttrType attrType){
		float scale = 1f;
		Dictionary<PlaneAttrType, float> attrTypeDic = null;
		if (!extraAttrDic.TryGetValue (nature, out attrTypeDic)) {
			return scale;
		}

		if (attrTypeDic == null) {
			return scale;
		}

		if (!attrTypeDic.TryGetValue (attrType, out scale)) {
			scale = 1f;
		}

		return scale;
	}

	/// <summary>
	/// Like the other mode getters below, this passes its argument straight to GetAttr as the AI
	/// id.
	/// </summary>
	public AIPlaneAttr GetOrdinaryAIAttr(int _aiLevel){
		return GetAttr (_aiLevel);
	}

	public AIPlaneAttr GetBossAIAttr(int _bossLevel){
		return GetAttr (_bossLevel);
	}

	public AIPlaneAttr GetPvpRobotAIAttr(int _robotLevel){
		return GetAttr (_robotLevel);
	}

	public AIPlaneAttr GetLevelRaceAIAttr(int _planeID){
		return GetAttr (_planeID);
	}

	public AIPlaneAttr GetAwEnemyAIAttr(int grade){
		return GetAttr (grade);
	}

	public AIPlaneAttr GetAwPartnerAIAttr(int _planeID){
		return GetAttr (_planeID);
	}

	public AIPlaneAttr GetSurvivalAIAttr(int _planeID){
		return GetAttr (_planeID);
	}
}
