/*
 * Parses an index of the form code_level_idxInLevel_effectIdx_nature: "A_2_1_0_3" gives code A,
 * level 2, idxInLevel 1, effectIdx 0 and nature 3. A failure is logged and leaves isValid false
 * with only the fields set so far, for example fewer than five parts, a part that is not an
 * integer, or null input. Extra parts are ignored, and an unknown code still counts as valid, with
 * type airfoil.
 */
using System;
using MyDebug;

public class EquipmentRecordIndexDetail
{
	public string fullIdx;

	public string code;

	public int level;

	public int idxInLevel;

	public int effectIdx;

	public EquipmentNature nature;

	public bool isValid;

	public EquipmentType equipType;

	private EquipmentRecordIndexDetail()
	{
	}

	public static EquipmentRecordIndexDetail DissectToDetail(string equipmentIndex)
	{
		EquipmentRecordIndexDetail equipmentRecordIndexDetail = new EquipmentRecordIndexDetail();
		try
		{
			string[] array = equipmentIndex.Split('_');
			equipmentRecordIndexDetail.fullIdx = equipmentIndex;
			equipmentRecordIndexDetail.code = array[0];
			equipmentRecordIndexDetail.level = int.Parse(array[1]);
			equipmentRecordIndexDetail.idxInLevel = int.Parse(array[2]);
			equipmentRecordIndexDetail.effectIdx = int.Parse(array[3]);
			equipmentRecordIndexDetail.nature = (EquipmentNature)int.Parse(array[4]);
			equipmentRecordIndexDetail.equipType = EquipmentDataMgr.GetEquipmentType(equipmentRecordIndexDetail.code);
			equipmentRecordIndexDetail.isValid = true;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		return equipmentRecordIndexDetail;
	}
}
