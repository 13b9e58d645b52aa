/*
 * Holds the timing of one drama animation clip, in seconds: when fade-in starts and how long it
 * lasts, when fade-out starts and how long it lasts, and when its message appears.
 */
using UnityEngine;

/// <summary>
/// Drama animation clip attribute.
/// </summary>
public class DramaAnimClipAttr{

	public float startFadein;
	public float fadeinSustain = 0.500f;
	public float startFadeout = 7.500f;
	public float fadoutSustain = 0.500f;

	public float startDisplayMsg=1.500f;


	public DramaAnimClipAttr(float startFadein,float fadeinSustain,float startFadeout,
	                         float fadoutSustain,float startDisplayMsg)
	{
		this.startFadein=startFadein;
		this.fadeinSustain=fadeinSustain;
		this.startFadeout=startFadeout;
		this.fadoutSustain=fadoutSustain;

		this.startDisplayMsg=startDisplayMsg;
	}
}
