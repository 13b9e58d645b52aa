/*
 * Attaches visual effects to plane models and sizes their box colliders. The effects are engine
 * flame prefabs, trails, air flows and crane pods. Engine tint, alpha pair and particle colour
 * animation are looked up by the plane's nature string from PlaneEtcInfoMgr, so that string must
 * be one of the four keys shared by the three dictionaries, or the lookup throws
 * KeyNotFoundException. The menu and battlefield engine paths both go through EquipEngine, which
 * finds each named anchor, puts a flame prefab under it and tints its renderers. The menu path
 * then adds PlaneEngineInMenu to each emitter and scales the particles, and ResetEngineColor
 * re-tints flames that are already attached.
 */
using UnityEngine;
using System.Collections.Generic;

public static class AppearanceControl {
	static Dictionary<string,int> rl;
	/// <summary>
	/// Tint for each plane nature, written to the shader's "_TintColor" and passed to
	/// EngineFlame.ResetColor. The keys must match the nature strings exactly, including "Blance"
	/// as spelled.
	/// </summary>
	static Dictionary<string,Color> engineColor = new Dictionary<string, Color>(){
		{"Agility",UIDataUtils.ConvertColor(38.6f,85.2f,131.3f,90f)}, //蓝色
		{"Defense",UIDataUtils.ConvertColor(183.8f,124f,68.9f,70f)}, //橙色
		{"Attack",UIDataUtils.ConvertColor(211.9f,74.6f,51.4f,80f)}, //红色
		{"Blance",UIDataUtils.ConvertColor(195f,108f,193f,80f)}, //紫色
	};

	/// <summary>
	/// Pair passed with the tint to EngineFlame.ResetColor. All four natures share the same pair,
	/// 40 and 140, each multiplied by UIDataUtils.CX.
	/// </summary>
	static Dictionary<string,Vector2> engineAlpha = new Dictionary<string, Vector2>(){
		{"Agility",new Vector2(40*UIDataUtils.CX,140*UIDataUtils.CX)}, //蓝色
		{"Defense",new Vector2(40*UIDataUtils.CX,140*UIDataUtils.CX)}, //橙色
		{"Attack",new Vector2(40*UIDataUtils.CX,140*UIDataUtils.CX)}, //红色
		{"Blance",new Vector2(40*UIDataUtils.CX,140*UIDataUtils.CX)}, //紫色
	}; 
	/// <summary>
	/// Five-step colour sequence assigned to ParticleAnimator.colorAnimation. Only "Blance"
	/// differs, in its first two entries.
	/// </summary>
	static Dictionary<string,Color[]> colorAnim = new Dictionary<string, Color[]>(){
		{"Agility",new Color[]{
				UIDataUtils.ConvertColor(180f,180f,180f,86f),
				UIDataUtils.ConvertColor(188f,188f,188f,115f),
				UIDataUtils.ConvertColor(188f,188f,188f,43f),
				UIDataUtils.ConvertColor(188f,188f,188f,37f),
				UIDataUtils.ConvertColor(188f,188f,188f,41f),
			}},
		{"Defense",new Color[]{
				UIDataUtils.ConvertColor(180f,180f,180f,86f),
				UIDataUtils.ConvertColor(188f,188f,188f,115f),
				UIDataUtils.ConvertColor(188f,188f,188f,43f),
				UIDataUtils.ConvertColor(188f,188f,188f,37f),
				UIDataUtils.ConvertColor(188f,188f,188f,41f),
			}},
		{"Attack",new Color[]{
				UIDataUtils.ConvertColor(180f,180f,180f,86f),
				UIDataUtils.ConvertColor(188f,188f,188f,115f),
				UIDataUtils.ConvertColor(188f,188f,188f,43f),
				UIDataUtils.ConvertColor(188f,188f,188f,37f),
				UIDataUtils.ConvertColor(188f,188f,188f,41f),
			}},
		{"Blance",new Color[]{
				UIDataUtils.ConvertColor(62f,163f,234f,86f),
				UIDataUtils.ConvertColor(105f,167f,219f,115f),
				UIDataUtils.ConvertColor(188f,188f,188f,43f),
				UIDataUtils.ConvertColor(188f,188f,188f,37f),
				UIDataUtils.ConvertColor(188f,188f,188f,41f),
			}}}; 
	/// <summary>
	/// For each of the eight anchor names present on the model, attaches a flame. For every
	/// ParticleEmitter in that flame it adds PlaneEngineInMenu bound to planeCode, resets the
	/// EngineFlame colour, and sets normal-speed velocity.
	/// </summary>
	public static void EquipEngineInMenu(string planeCode, Transform modelTrans)
	{
		string[] engineNames = {"EL","ER","EM","EM2","ELS","ERS","ELX","ERX"};

		// Uses the parent's world scale when there is a parent, so particle size and speed match
		// how large the model is drawn. For example, a lossyScale.x of 0.5 halves minSize, maxSize
		// and localVelocity.
		float targetScale = modelTrans.parent != null? modelTrans.parent.lossyScale.x:modelTrans.lossyScale.x;

		for(int i=0;i<engineNames.Length;i++)
		{
			GameObject engine = EquipEngine(planeCode,modelTrans,engineNames[i]);
			if(engine != null)
			{
				string suffix = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode).ToString();

				ParticleEmitter[] allEmitter = engine.GetComponentsInChildren<ParticleEmitter> ();
				foreach(var emitter in allEmitter)
				{
					var planeEngineInMenu = emitter.gameObject.AddComponent<PlaneEngineInMenu>();
					planeEngineInMenu.Init(planeCode);
					EngineFlame flame = emitter.gameObject.GetComponent<EngineFlame>();
					flame.ResetColor(engineColor[suffix],engineAlpha[suffix]);
					flame.SetEmitterLocalVelocity(EngineFlame.SpeedStatus.Normal);

					// Each flame is a fresh instance from EquipEngine, so these multiply the
					// prefab's own values once.
					emitter.minSize *= targetScale;
					emitter.maxSize *= targetScale;
					emitter.localVelocity *= targetScale;
				}
			}
		}
	}
	//玩家在菜单选择新飞机时,为避免边界情况出错,加该方法
	public static void ResetEngineColor(string planeCode, Transform modelTrans)
	{
		string[] engineNames = {"EL","ER","EM","EM2","ELS","ERS","ELX","ERX"};

		for(int i=0;i<engineNames.Length;i++)
		{
			// Anchors missing on this model are skipped. The flame is taken to be the anchor's
			// first child, which is where EquipEngine parents it.
			Transform engineTF = modelTrans.Find(engineNames[i]);
			if(engineTF == null) continue;
			Transform engine = engineTF.GetChild(0);
			MyDebug.Debug.Log(engine);
			// Unity names an instantiated object after its prefab plus "(Clone)", so this test
			// matches all four EngineFlame prefabs.
			if(engine != null && engine.name.Contains("EngineFlame"))
			{
				string suffix = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode).ToString();
				// Setting sharedMaterial changes every renderer that uses that material, not only
				// this flame.
				engine.GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", engineColor[suffix]);
				SetParticleAnimatorColorAnimation(engine.gameObject, suffix);
			}
		}
	}
	/// <summary>
	/// Does nothing when the object has no ParticleAnimator. suffix must be a colorAnim key.
	/// </summary>
	public static void SetParticleAnimatorColorAnimation(GameObject engine, string suffix)
	{
		ParticleAnimator anim = engine.GetComponent<ParticleAnimator>();
		if(anim == null) return;
		anim.colorAnimation = colorAnim[suffix];
	}

	/// <summary>
	/// Attaches the same flames as the menu path, but without menu listeners or scaling. The
	/// returned objects are not kept.
	/// </summary>
	public static void EquipEngineInBattlefield(string planeCode, Transform modelTrans)
	{
		string[] engineNames = {"EL","ER","EM","EM2","ELS","ERS","ELX","ERX"};
		for(int i=0;i<engineNames.Length;i++)
		{
			EquipEngine(planeCode,modelTrans,engineNames[i]);
		}
	}
	//给模型装载引擎喷气.
	private static GameObject EquipEngine(string planeCode, Transform modelTrans, string engineFlag)
	{
		// Returns null when the model lacks this anchor, which EquipEngineInMenu uses to skip it.
		Transform engineAnchorTrans = modelTrans.Find(engineFlag);
		if(engineAnchorTrans == null) return null;
		string suffix = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode).ToString();
		GameObject engine = default(GameObject);
		// Anchor names come in pairs that share a prefab: EL/ER get the normal flame, EM/EM2 the
		// big one, ELS/ERS the small one and ELX/ERX the big X one.
		switch(engineFlag)
		{
		case "EL":
		case "ER":
			engine = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/EngineFlame")) as GameObject;
			break;
		case "EM":
		case "EM2":
			engine = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/EngineFlameBig")) as GameObject;
			break;
		case "ELS":
		case "ERS":
			engine = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/EngineFlameSmall")) as GameObject;
			break;
		case "ELX":
		case "ERX":
			engine = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/EngineFlameBigX")) as GameObject;
			break;
		}
		engine.transform.parent = engineAnchorTrans;
		// Zero local position and identity rotation put the flame exactly on the anchor.
		// Vector2.zero converts to a zero Vector3.
		engine.transform.localPosition = Vector2.zero;
		engine.transform.localRotation = Quaternion.identity;

		Color color = engineColor[suffix];//关联角色职业
		Vector2 alpha = engineAlpha[suffix];//关联角色职业
		// Every renderer in the flame, children included, gets the tint. Only those carrying
		// EngineFlame also get the alpha reset.
		foreach(var rend in engine.GetComponentsInChildren<Renderer>())
		{
			rend.sharedMaterial.SetColor("_TintColor",color);
			EngineFlame engineFlame = rend.gameObject.GetComponent<EngineFlame>();
			if ( engineFlame != null )
				engineFlame.ResetColor(color, alpha);
		}

		SetParticleAnimatorColorAnimation(engine, suffix);

		return engine;
	}
	/// <summary>
	/// Places the air flow at the parent's origin with no local rotation.
	/// </summary>
	public static void EquipAirFlow(Transform parentTrans)
	{
		GameObject airFlow = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/AirFlow")) as GameObject;
		airFlow.transform.parent = parentTrans;
		airFlow.transform.localPosition = Vector3.zero;
		airFlow.transform.localRotation = Quaternion.identity;
	}
	public static void EquipTrail(Transform modelTrans)
	{
		// One trail on each of the TL and TR anchors.
		string[] engineNames = {"TL","TR"};
		for(int i=0;i<engineNames.Length;i++)
		{
			EquipTrail(modelTrans,engineNames[i]);
		}
	}

	private static void EquipTrail(Transform modelTrans, string trailFlag)
	{
		GameObject trail = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/OhterPrefabs/Trail")) as GameObject;
		Transform trailAnchorTrans = modelTrans.Find(trailFlag);
		trail.transform.parent = trailAnchorTrans;
		trail.transform.localPosition = Vector3.zero;
		trail.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Mounts the plane's active crane equipment under the "DC" anchor. It returns quietly when
	/// there is no anchor, no active crane record, or no prefab name for the record's level and
	/// effect index.
	/// </summary>
	public static void EquipCraneInBattlefield(string planeCode, Transform modelTrans)
	{
		Transform craneAnchorTrans = modelTrans.Find("DC");
		if(craneAnchorTrans == null) 
			return;
		string craneFullCode = EquipRecordMgr.Inst.GetActiveEquipment(planeCode, EquipmentType.crane);
		if(string.IsNullOrEmpty(craneFullCode)) return;
		
		EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(craneFullCode);
		string craneCode = UIDataUtils.GetCranePrefabName(detail.level, detail.effectIdx);
		if(string.IsNullOrEmpty(craneCode)) return;

		string path = "Prefabs/PodPrefab/" + craneCode;
		GameObject craneObj = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(path)) as GameObject;
		// Inverse of the model's local x scale, so the pod cancels that scaling. For example, a
		// model localScale.x of 2 gives a pod scale of 0.5 on all axes.
		float parentScale = 1.0f / modelTrans.localScale.x;
		craneObj.transform.parent = craneAnchorTrans;
		// The local offset comes from PlaneCodeMgr, keyed by the prefab name.
		craneObj.transform.localPosition = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePodPosition(craneCode);
		craneObj.transform.localEulerAngles = Vector3.zero;
		craneObj.transform.localScale = new Vector3(parentScale, parentScale, parentScale);
	}


	public static GameObject EquipClimboutAirflow(Transform parentTrans) //爬升气流
	{
		GameObject airFlow = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/Other/ClimboutAirflow")) as GameObject;
		airFlow.transform.parent = parentTrans;
		// Placed 1.35 units below the parent and turned 90 degrees about x.
		airFlow.transform.localPosition = new Vector3(0,-1.35f,0);
		airFlow.transform.localRotation = Quaternion.Euler(new Vector3(90,0,0));
		return airFlow;
	}

	public static GameObject EquipSpeedUpAirflow(Transform parentTrans) //加速气流，暂时废除，加速功能替换成小燃料
	{
		// Always returns null, so callers get no object.
		return null;
	}
	/// <summary>
	/// Sizes the box collider so its world size stays 12 by 4 by 20 whatever the transform's world
	/// scale. Each local axis is the target divided by lossyScale on that axis; for example,
	/// lossyScale (2,2,2) gives a size of (6,2,10).
	/// </summary>
	public static void SetPlayerPlaneColliderSize(Transform colliderTransform)
	{
		Vector3 parentScale = colliderTransform.lossyScale;
		BoxCollider coll = colliderTransform.GetComponent<BoxCollider> ();
		if(coll != null)
		{
			Vector3 parentScaleScrip = new Vector3(12f, 4f, 20f);
			Vector3 planeCollSize = new Vector3(parentScaleScrip.x / parentScale.x, parentScaleScrip.y / parentScale.y, parentScaleScrip.z / parentScale.z);
			coll.size = planeCollSize;
		}
	}

	public static void SetAiPlaneModelParam(Transform objRoot, string planeCode)
	{
		// AI planes are drawn 1.5 times their configured display scale. The scale is set before
		// lossyScale is read below, so the collider calculation sees it.
		objRoot.localScale = Vector3.one * DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneDisplayScale(planeCode) * 1.5f;

		Vector3 parentScale = objRoot.lossyScale;
		BoxCollider coll = objRoot.GetComponent<BoxCollider> ();
		if(coll != null)
		{
			// Same world-size rule as SetPlayerPlaneColliderSize.
			Vector3 parentScaleScrip = new Vector3(12f, 4f, 20f);
			Vector3 planeCollSize = new Vector3(parentScaleScrip.x / parentScale.x, parentScaleScrip.y / parentScale.y, parentScaleScrip.z / parentScale.z);
			coll.size = planeCollSize; 
		}
	}

	public static void SetRobotPlaneModelParam(Transform objRoot, string planeCode)
	{
		// Robots use the display scale without the 1.5 factor, then the shared collider sizing.
		objRoot.localScale = Vector3.one * DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneDisplayScale(planeCode);
		SetPlayerPlaneColliderSize(objRoot);
	}
}
