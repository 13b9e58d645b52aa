/*
 * Flashes a UISprite by lowering its alpha from 0.8 to 0.2 and raising it back, once per Twinkle
 * call, then goes idle until Twinkle is called again.
 */
using UnityEngine;

public class TwinkleUISprite : MonoBehaviour
{
	private enum State
	{
		none = 0,
		lighting = 1,
		darking = 2
	}

	private const float defaultSpeed = 20f;

	private UISprite sprite;

	private Color co;

	private float a = 0.8f;

	private State curState = State.darking;

	private float speed = 20f;

	private void Awake()
	{
		sprite = GetComponent<UISprite>();
		co = sprite.color;
		// Overrides the darking field default, so nothing flashes until Twinkle is called.
		curState = State.none;
	}

	private void Update()
	{
		if (curState == State.lighting)
		{
			if (a < 0.8f)
			{
				// A step can pass 0.8 for one frame. The next frame clamps it and stops.
				a += Time.deltaTime * speed;
			}
			else
			{
				a = 0.8f;
				curState = State.none;
			}
			ApplyColor();
		}
		else if (curState == State.darking)
		{
			if (a > 0.2f)
			{
				a -= Time.deltaTime * speed;
			}
			else
			{
				a = 0.2f;
				curState = State.lighting;
			}
			ApplyColor();
		}
	}

	private void ApplyColor()
	{
		co.a = a;
		sprite.color = co;
	}

	public void Twinkle()
	{
		if (curState == State.none)
		{
			curState = State.darking;
		}
		speed = 20f;
	}

	public void Twinkle(float sustain)
	{
		if (curState == State.none)
		{
			curState = State.darking;
		}
		if (sustain <= 0f)
		{
			speed = 20f;
		}
		else
		{
			// Example: sustain 0.5 gives speed 4, so each 0.6 alpha leg takes 0.15 s. Zero or
			// negative falls back to 20.
			speed = 1f / sustain * 2f;
		}
	}
}
