/*
 * Slides the 1v1 or 2v2 tab into view to match the current game mode when enabled. Both tabs are
 * hidden when a QuitMatch message arrives.
 */
using UnityEngine;

public class VersusTab : MonoBehaviour
{
	public UIPlayTween versus_1v1;

	public UIPlayTween versus_2v2;

	private void Awake()
	{
		// Subscribed for the whole lifetime, not per enable, so quit messages still hide the tabs
		// while this object is disabled.
		Messenger<GameModes>.AddListener("QuitMatch", OnQuitMatch);
	}

	private void OnDestroy()
	{
		Messenger<GameModes>.RemoveListener("QuitMatch", OnQuitMatch);
	}

	private void OnEnable()
	{
		Toggle(MonoSingleton<BeforeGameInfo>.inst.GameMode);
	}

	private void Toggle(GameModes gameMode)
	{
		// Modes other than 1v1 and 2v2 leave both tabs as they were.
		if (gameMode == GameModes.PHOTON_VER_1V1)
		{
			versus_1v1.Play(true);
			versus_2v2.Play(false);
			BringinView(versus_1v1.transform, true);
			BringinView(versus_2v2.transform, false);
		}
		else if (gameMode == GameModes.PHOTON_VER_2V2)
		{
			versus_1v1.Play(false);
			versus_2v2.Play(true);
			BringinView(versus_1v1.transform, false);
			BringinView(versus_2v2.transform, true);
		}
	}

	private void OnQuitMatch(GameModes gameMode)
	{
		versus_1v1.Play(false);
		versus_2v2.Play(false);
		BringinView(versus_1v1.transform, false);
		BringinView(versus_2v2.transform, false);
	}

	private void BringinView(Transform trans, bool bringin)
	{
		if (bringin)
		{
			trans.localPosition = Vector3.zero;
		}
		else
		{
			// Hidden tabs are moved off screen instead of being deactivated.
			trans.localPosition = new Vector3(0f, 2000f, 0f);
		}
	}
}
