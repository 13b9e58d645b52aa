/*
 * Shows a stack of timed text messages on a fixed set of labels, with the newest on top. A static
 * PopTxtMsg forwards to the single live instance registered in Awake. Each message shifts every
 * slot's text, timing and color down by one, dropping the oldest, and fills slot 0 with optional
 * fadein, fadeout, sustain and color values from a Hashtable. Update then steps each active
 * label's alpha through fade-in, hold and fade-out using unscaled RealTime, hides labels that
 * finish, and lowers activeCnt past trailing hidden labels.
 */
using UnityEngine;
using System.Collections;

public class TxtMsgPage : MonoBehaviour {
	public UILabel[] msg;

	string[] txt;
	float[] txtTime;	// real time
	float[] txtAlpha;
	int totalCnt;
	int activeCnt;

	static float FADEIN = 0.1f;
	static float FADEOUT = 1.5f;
	static float SUSTAIN = 5.5f;
	static Color COLOR = Color.red;

	float[] fadein;
	float[] fadeout;
	float[] sustain;
	Color[] color;
	float[] fadeinStep;
	float[] fadeoutStep;

	static TxtMsgPage _inst = null;

	// Use this for initialization
	void Awake () {
		totalCnt = msg.Length;
		txt = new string[totalCnt];
		txtTime = new float[totalCnt];
		txtAlpha = new float[totalCnt];

		fadein = new float[totalCnt];
		fadeout = new float[totalCnt];
		sustain = new float[totalCnt];
		fadeinStep = new float[totalCnt];
		fadeoutStep = new float[totalCnt];
		color = new Color[totalCnt];

		for(int i=0; i<totalCnt; i++)
		{
			txtAlpha[i] = 0;

			fadein[i] = FADEIN;
			fadeout[i] = FADEOUT;
			sustain[i] = SUSTAIN;
			// Steps are alpha per second, so the 0.1 s fade-in gives 10 and the 1.5 s fade-out
			// about 0.667.
			fadeinStep[i] = 1f/fadein[i];
			fadeoutStep[i] = 1f/fadeout[i];
			color[i] = COLOR;
			color[i].a = 0;
			msg[i].color = color[i];

			msg[i].gameObject.SetActive(false);
		}

		activeCnt = 0;

		_inst = this;
    }

    void OnDestroy()
    {
        _inst = null;
    }

	public static void PopTxtMsg(string _txtMsg, Hashtable _args = null)
	{
		if(_inst == null)
		{
			MyDebug.Debug.LogError("Need a TxtMsgPage instance in the scene!");
			return;
		}

		try{
			_inst.PopMsg(_txtMsg, _args);
		}
		catch{
			MyDebug.Debug.LogError("PopTxtMsg error check args!");
		}
	}

	void PopMsg(string _txt, Hashtable _args)
	{
		activeCnt++;
		if(activeCnt > totalCnt)
			activeCnt = totalCnt;


		for(int i=totalCnt-1; i>0; i--)
		{
			txt[i] = txt[i-1];
			txtTime[i] = txtTime[i-1];
			txtAlpha[i] = txtAlpha[i-1];

			fadein[i] = fadein[i-1];
			fadeout[i] = fadeout[i-1];
			sustain[i] = sustain[i-1];
			fadeinStep[i] = fadeinStep[i-1];
			fadeoutStep[i] = fadeoutStep[i-1];
			color[i] = color[i-1];

		}

		txt[0] = _txt;
		txtTime[0] = RealTime.time;
		txtAlpha[0] = 0;

		if(_args == null)
		{
			_args = new Hashtable();
		}

		if(_args.Contains("fadein"))
		{
			fadein[0] = (float)_args["fadein"];
		}else
		{
			fadein[0] = FADEIN;
		}

		if(_args.Contains("fadeout"))
		{
			fadeout[0] = (float)_args["fadeout"];
		}else
		{
			fadeout[0] = FADEOUT;
		}

		if(_args.Contains("sustain"))
		{
			sustain[0] = (float)_args["sustain"];
		}else
		{
			sustain[0] = SUSTAIN;
		}

		if(_args.Contains("color"))
		{
			color[0] = (Color)_args["color"];
		}else
		{
			color[0] = COLOR;
		}

		fadein[0] = fadein[0]<0f?0:fadein[0];
		fadeout[0] = fadeout[0]<0f?0:fadeout[0];
		// A duration of 0, including a negative one clamped to 0, uses a huge step so the alpha
		// jumps within one frame.
		fadeinStep[0] = fadein[0]==0f?999999f:1f/fadein[0];
		fadeoutStep[0] = fadeout[0]==0f?999999f:1f/fadeout[0];
			
		for(int i=0; i<activeCnt; i++)
		{
			msg[i].text = txt[i];
			msg[i].gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		int cnt = activeCnt;
		float passT;

		for(int i=0; i<cnt; i++)
		{
			if(!msg[i].gameObject.activeSelf)
				continue;

			passT = RealTime.time - txtTime[i];

			if(passT < fadein[i])
			{
				txtAlpha[i] += RealTime.deltaTime*fadeinStep[i];
			}else
			if(passT < (fadein[i]+sustain[i]))
			{
				txtAlpha[i] = 1;
			}else
			{
				txtAlpha[i] -= RealTime.deltaTime*fadeoutStep[i];

				if(passT > (fadein[i]+sustain[i]+fadeout[i]))
				{
					txtAlpha[i] = 0;
					msg[i].gameObject.SetActive(false);
				}
			}

			color[i].a = txtAlpha[i];
			msg[i].color = color[i];
		}

		// Only trailing hidden labels are trimmed; a hidden label between visible ones stays
		// counted and is skipped by the loop above.
		while(activeCnt > 0 && !msg[activeCnt-1].gameObject.activeSelf)
			activeCnt--;
	}
}
