/*
 * Shows and hides a game-over hint banner using NGUI tweens, with its text and color held in a
 * data-bound context. Awake binds the context to the View, Init fills Hint and HintColor and then
 * calls Bring, and Bring runs a coroutine that plays the show or hide tweens. Tapping the banner
 * calls back into the singleton to hide it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZData;

    public class GameOverAnimeLogicContext : Context
    {
        private readonly EZData.Property<string> _privateHintProperty = new EZData.Property<string>();
        private readonly EZData.Property<Color> _privateHintColorProperty = new EZData.Property<Color>();

        public GameOverAnimeLogicContext()
        {
        }

        #region  BindableProperty

        /// <summary>
        /// Hint Property
        /// </summary>
        public EZData.Property<string> HintProperty
        {
            get { return _privateHintProperty; }
        }

        /// <summary>
        /// Hint Field
        /// </summary>
        public string Hint
        {
            set { HintProperty.SetValue(value); }
            get { return HintProperty.GetValue(); }
        }

        /// <summary>
        /// HintColor Property
        /// </summary>
        public EZData.Property<Color> HintColorProperty
        {
            get { return _privateHintColorProperty; }
        }

        /// <summary>
        /// HintColor Field
        /// </summary>
        public Color HintColor
        {
            set { HintColorProperty.SetValue(value); }
            get { return HintColorProperty.GetValue(); }
        }

        #endregion

        public void OnTap()
        {
          // Hides the banner; the needMove argument has no effect on the hide path of Bring_ienum.
          MonoSingleton<GameOverAnimLogic>.inst.Bring(false, true);
        }
    }

public class GameOverAnimLogic : MonoSingleton<GameOverAnimLogic>
{
    UIPlayTween playTween;

	public UIPlayTween labelTween;
	public UIPlayTween spriteTween;

	public NguiRootContext View;
	public GameOverAnimeLogicContext Context;
	public bool isShow = false;

	void Awake()
	{
		// Created in Awake, not Start, so the View is bound before any Init call; an Init before
		// Awake would find Context null.
		Context = new GameOverAnimeLogicContext();
		View.SetContext(Context);
	}

	// Use this for initialization
	void Start ()
    {
        playTween = GetComponent<UIPlayTween>();
	}
	
	public void Init(string text, Color color, bool needMove = true)
	{
		Context.Hint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(text);
		Context.HintColor = color;
		Bring(true, needMove);
	}

	public void Bring(bool bringIn, bool needMove = true)
	{
		StartCoroutine(Bring_ienum(bringIn, needMove));
	}

	IEnumerator Bring_ienum(bool bringIn, bool needMove)
	{
		// A show request while isShow is true does nothing. isShow is only set at the end of the
		// three-second sequence, so two Init calls inside that window both run.
		if (bringIn && !isShow){
		    playTween.tweenGroup = 0;
            playTween.Play(true);
            if (needMove)
            {
                yield return StartCoroutine(YieldTime(2.0f));
                labelTween.Play(true);
                spriteTween.Play(true);
                yield return StartCoroutine(YieldTime(1.0f));
                isShow = true;
            }
            else
            {
                yield return StartCoroutine(YieldTime(2.0f));
                // Without needMove the banner stays up for two seconds and is then tweened back,
                // so isShow ends false.
                playTween.Play(false);
                isShow = false;
            }
			
		}
		else if (!bringIn) {
			// Cancels any show sequence that is still waiting, so a late one cannot set isShow
			// back to true after the hide.
			StopAllCoroutines();
			isShow = false;
			playTween.tweenGroup = 1;
			playTween.Play(true);	
		}
	}

	IEnumerator YieldTime(float needTime)
	{
        // Uses real time, so the wait still elapses when Time.timeScale is zero.
        float beginTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - beginTime < needTime)
		{
			yield return null;
		}
	}

	public override void Release()
	{
		
	}
}
