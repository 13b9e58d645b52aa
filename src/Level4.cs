/*
 * Awake creates the battle pools and instantiates the battlefield prefab, then looks up HUDCamera.
 * If Find returns null, GetComponent throws. LevelFullReady only reports whether the terrain is
 * loaded.
 */
using UnityEngine;

// 战斗场景的启动: 放入战场界面(HUD, 入场动画)与战场对象池; 地形载入后整场就绪
public class Level4 : MonoSingleton<Level4>
{
	public bool LevelFullReady
	{
		get { return MonoSingleton<TerrainManager>.inst.IsTerrainLoaded; }
	}

	private void Awake()
	{
		MonoSingleton<PoolManager>.inst.CreatePoolInBattle();
		Instantiate(Resources.Load("Prefabs/Battlefield"));
		MonoSingleton<CameraManager>.inst.HUDCamera = GameObject.Find("HUDCamera").GetComponent<Camera>();
	}

	public override void Release()
	{
	}
}
