/*
 * Keeps one AudioListener fixed to whichever camera CameraManager reports as current, copying its
 * position and rotation every frame. It also offers a one-second global volume fade and a switch
 * that enables or disables the listener.
 */
using UnityEngine;
using System.Collections;

public class AudioListenerInGame : MonoSingleton<AudioListenerInGame>
{
	private AudioListener audioListener;

	private void Awake()
	{
		audioListener = GetComponent<AudioListener>();
		AudioManager.KeepAnOnlyAutioListener(audioListener);
	}

	void Update()
	{
		if (MonoSingleton<CameraManager>.Exist())
		{
			this.transform.position = MonoSingleton<CameraManager>.inst.CurrentCamera.transform.position;
			this.transform.rotation = MonoSingleton<CameraManager>.inst.CurrentCamera.transform.rotation;
		}
	}

	/// <summary>
	/// 逐渐降低音量
	/// </summary>
	public void FadeOut()
	{
		StartCoroutine("FadeOut_ienum");
	}

	private IEnumerator FadeOut_ienum()
	{
		float needtime = 1f; // 需要多少秒完成转换
		// Uses realtimeSinceStartup, so the fade still advances when Time.timeScale is 0.
		float beginTime = Time.realtimeSinceStartup; // 开始时间

		while (Time.realtimeSinceStartup - beginTime < needtime)
		{
			float lep = (Time.realtimeSinceStartup - beginTime) / needtime; // 计算当前进度
			// Linear fade: 0.25 s in gives a volume of 0.75. AudioListener.volume is static, so
			// all audio is affected.
			float volume = Mathf.Lerp(1, 0, lep);
			AudioListener.volume = volume;
			yield return null;
		}
	}

	public void SwitchAudioListener(bool enable)
	{
		// Relies on Awake having cached the component.
		audioListener.enabled = enable;
	}



	public override void Release()
	{
	}
}
