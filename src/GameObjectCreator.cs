/*
 * Builds battle objects. AI units come from the creator that UnitCreatorFactory returns for their
 * specific type. Player planes share a model prefab, attached either to the full Player prefab
 * (local) or to a bare object with a collider, UnitManager and SynPlaneAction (remote).
 * CreatePlayerPlane names and tags each plane by camp, then registers it in GameInfo's friend or
 * enemy list. The local plane is then handed to the controller and camera and announced through
 * Messenger.
 */
using UnityEngine;

// 战场物体的创建: 玩家飞机(本机/远端/虚拟玩家)与 AI 单位
public static class GameObjectCreator
{
	public static GameObject CreateUnit(UnitPos unitPos)
	{
		return UnitCreatorFactory.inst.GetCreator(unitPos.specificType).CreateUnit(unitPos);
	}

	// 本机玩家: 玩家飞机骨架 + 机型模型; 远端玩家: 同步飞机
	public static GameObject CreatePlayerPlane(ref PlayerInfo info, bool isLocal = true)
	{
		string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(info.plane1);
		GameObject model = Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadPlaneObject(UnitCreatorFactory.GetGeneralPrefabName(planeName))) as GameObject;
		model.GetComponentInChildren<PlaneMaterialLoader>().Load(planeName);
		GameObject plane;
		if (isLocal)
		{
			MonoSingleton<GameInfo>.inst.CurrentPlaneName = info.plane1;
			plane = Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/PlayerPrefab/Player"), info.position, info.rotation) as GameObject;
			model.name = "Model";
			// This child path must exist in the Player prefab, or Find returns null and Attach
			// throws.
			Attach(model.transform, plane.transform.Find("Fighter/FighterRotate/AeroRotate/LayerX/EccentricWheel"));
			plane.GetComponent<ExecuteOrder>().AwakeExecuteOrder();
		}
		else
		{
			plane = new GameObject();
			plane.transform.position = info.position;
			plane.transform.rotation = info.rotation;
			// Remote planes get a fixed 12×4×20 box rather than a collider fitted to the model.
			plane.AddComponent<BoxCollider>().size = new Vector3(12f, 4f, 20f);
			plane.AddComponent<UnitManager>();
			plane.AddComponent<SynPlaneAction>().realityPhotonID = info.photonId;
			model.name = "Fighter";
			Attach(model.transform, plane.transform);
		}
		GameInfo gameInfo = MonoSingleton<GameInfo>.inst;
		// A NULL camp falls back to the local player's camp, so such a plane is tagged Friend.
		Camps camp = info.camp == Camps.NULL ? gameInfo.camp : info.camp;
		// Without an id, the plane code plus the instance id keeps names distinct.
		plane.name = string.IsNullOrEmpty(info.id) ? info.plane1 + "_" + plane.GetInstanceID() : info.id;
		plane.tag = camp == gameInfo.camp ? "Friend" : "Enemy";
		UnitManager unitManager = plane.GetComponent<UnitManager>();
		// The local Player prefab must already carry UnitManager; remote planes got theirs above.
		unitManager.InitUnitManager(isLocal ? UnitType.Player : UnitType.RemotePlayerPlane, SpecificType.Player, camp, info.alias);
		unitManager.unitAction.id = info.id;
		(camp == gameInfo.camp ? gameInfo.friendUnitMangerList : gameInfo.enemyUnitMangerList).Add(unitManager);
		if (!isLocal)
		{
			// Only remote planes take HP from info; the local plane keeps whatever its setup gives
			// it.
			unitManager.unitAction.unitProperty.HP = info.HP;
			unitManager.unitAction.unitProperty.OriginalHP = info.OriginalHP;
			return plane;
		}
		gameInfo.Player = plane;
		FightOperateController.Inst.SetPlayer(plane);
		MonoSingleton<CameraManager>.inst.FollowPlayer(plane.transform);
		Messenger<GameObject>.Broadcast("PlayerInit", plane);
		Messenger<Transform>.Broadcast("LocalPlaneBorn", plane.transform);
		if (info.activePlaneIdx > 0)
		{
			// The broadcast index is one less than activePlaneIdx, so 1 sends 0 and 0 sends
			// nothing.
			Messenger<int>.Broadcast("PlaneInitAfterPlaneDestroy", info.activePlaneIdx - 1);
		}
		return plane;
	}

	// 虚拟玩家(机器人): 本机由 AI 驾驶, 远端同步
	public static GameObject CreateVirtualPlayerPlane(ref PlayerInfo info, bool isLocal)
	{
		if (!isLocal)
		{
			// Remote robots are built exactly like remote players.
			return CreatePlayerPlane(ref info, false);
		}
		UnitPos unitPos = new UnitPos();
		unitPos.unitCode = info.plane1;
		unitPos.specificType = SpecificType.RobotPlanes;
		unitPos.grade = info.grade;
		unitPos.camp = info.camp;
		unitPos.position = info.position;
		unitPos.rotation = info.rotation;
		// Local robots skip the player path entirely: no camera, controller or player broadcasts.
		GameObject plane = CreateUnit(unitPos);
		plane.name = info.id;
		plane.GetComponent<UnitManager>().unitAction.id = info.id;
		return plane;
	}

	static void Attach(Transform child, Transform parent)
	{
		child.parent = parent;
		// Zeroing the local pose puts the child at the parent's origin; scale is left unchanged.
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
	}
}
