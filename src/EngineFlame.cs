/*
 * Animates an engine flame from speed messages. The InUpSpeed, InDownSpeed and InAdjustSpeed
 * handlers pass a status to ChangeSpeedStatus, which picks a target alpha, a target emitter
 * velocity and a smoothing time. Each frame, Update eases the tint alpha toward its target over
 * 1.5 s and the emitter velocity toward its target. ResetColor supplies the base colour and the
 * alpha for each status. Outside level 4 the component disables itself.
 */
using UnityEngine;

public class EngineFlame : MonoBehaviour
{
	public enum SpeedStatus
	{
		Normal,
		SpeedUp,
		SpeedDown,
		None
	}
	
	private float normalAlpha = 70f;
	private float speedUpAlpha = 100f;
	private float speedDownAlpha = 40f;
	
	private float alpha = 70f;
	private float targetAlpha = 70f;
	private float alphaChangeVelocity;
	public Vector3 maxEmitterLocalVelocity = new Vector3(0,0,-15);
	public Vector3 normalEmitterLocalVelocity = new Vector3(0,0,-10);
	private readonly Vector3 minEmitterLocalVelocity = new Vector3(0,0,-2);
	private readonly Vector3 speedUpEmitterRndVelocity = new Vector3(2,2,0);
	
	private Color color;
	private ParticleRenderer myRenderer;
	private ParticleEmitter emitter;
	private Vector3 curEmitterChangeVelocity;
	/// <summary>
	/// This is the SmoothDamp time for emitter velocity. Moves into SpeedUp use 0.02 s, which is
	/// almost immediate; moves out of SpeedUp, and from Normal into SpeedDown, use 0.5 s.
	/// </summary>
	private float curEmitterVelocityTime = 0.02f;
	
	[Header("会在程序逻辑中被动态设置,Inspector 中设置无效")]
	public Vector3 targetEmitterLocalVelocity;
	private SpeedStatus curSpeedStatus;
	
	#region perframe
	private void Awake()
	{
		// Listeners are added before the level check, so they are registered even when the
		// component then disables itself. OnDestroy removes them.
		AddListener();
		this.emitter = this.particleEmitter;
		this.myRenderer = this.GetComponent<ParticleRenderer>();
		if (!LevelManager.IsInLevel4())
		{
			this.enabled = false;
			return;
		}
		//reset values
		if (this.emitter != null)
		{
			this.targetEmitterLocalVelocity = this.normalEmitterLocalVelocity;
			this.curEmitterChangeVelocity = Vector3.zero;
		}
		this.alphaChangeVelocity = 0;
		// None differs from all three statuses the handlers send, so the first status change is
		// always applied.
		this.curSpeedStatus = SpeedStatus.None;
	}

	private void OnDestroy()
	{
		RemoveListener();
	}

	private void Update()
	{
		UpdateSpeedZ();
		// The colour's alpha is overwritten every frame with the smoothed value.
		this.color.a = this.alpha;
		// This sets the tint on the shared material, so every renderer using that material changes
		// too.
		this.myRenderer.sharedMaterial.SetColor("_TintColor", this.color);
		UpdateEmitterLocalVelocity(this.targetEmitterLocalVelocity);
	}
	#endregion
	
	public void ResetColor(Color col, Vector2 minAndMaxAlpha)
	{
		this.color = col;
		this.normalAlpha = col.a;
		// The alpha jumps straight to the new base value instead of easing toward it.
		this.targetAlpha = this.alpha = this.normalAlpha;
		// x is the alpha used while slowing down and y the alpha used while speeding up.
		this.speedDownAlpha = minAndMaxAlpha.x;
		this.speedUpAlpha = minAndMaxAlpha.y;
		if (this.myRenderer == null)
		{
			this.myRenderer = base.GetComponent<ParticleRenderer>();
		}
		if (this.myRenderer != null)
		{
			this.myRenderer.sharedMaterial.SetColor("_TintColor", this.color);
		}
	}

	public void SetEmitterLocalVelocity(SpeedStatus newStatus)
	{
		// Clearing the status makes ChangeSpeedStatus apply even if newStatus equals the current
		// status. The next line then snaps the emitter to the target instead of easing there.
		this.curSpeedStatus = SpeedStatus.None;
		ChangeSpeedStatus(newStatus);
		this.emitter.localVelocity = this.targetEmitterLocalVelocity;
	}
	

	private void AddListener()
	{
		Messenger.AddListener("InAdjustSpeed", InAdjustSpeed);
		Messenger.AddListener("InUpSpeed", InUpSpeed);
		Messenger.AddListener("InDownSpeed", InDownSpeed);
	}

	private void RemoveListener()
	{
		Messenger.RemoveListener("InAdjustSpeed", InAdjustSpeed);
		Messenger.RemoveListener("InUpSpeed", InUpSpeed);
		Messenger.RemoveListener("InDownSpeed", InDownSpeed);
	}


	private void InUpSpeed()
	{
		ChangeSpeedStatus(SpeedStatus.SpeedUp);
	}

	private void InDownSpeed()
	{
		ChangeSpeedStatus(SpeedStatus.SpeedDown);
	}

	private void InAdjustSpeed()
	{
		ChangeSpeedStatus(SpeedStatus.Normal);
	}

	
	/// <summary>
	/// 匀速加减速改变
	/// </summary>
	private void UpdateEmitterLocalVelocity(Vector3 targetVal)
	{
		if (this.emitter != null)
		{
			this.emitter.localVelocity = Vector3.SmoothDamp(this.emitter.localVelocity, targetVal, ref this.curEmitterChangeVelocity, this.curEmitterVelocityTime);
		}
	}

	private void UpdateSpeedZ()
	{
		this.alpha = Mathf.SmoothDamp(this.alpha, this.targetAlpha, ref this.alphaChangeVelocity, 1.5f);
	}
	
	
	
	private void ChangeSpeedStatus(SpeedStatus newStatus)
	{
		if (newStatus != this.curSpeedStatus)
		{
			// rnd stays zero except for SpeedUp, so random spread appears only while speeding up.
			Vector3 rnd = Vector3.zero;
			if (newStatus == SpeedStatus.SpeedUp)
			{
				//speedUpStatus
				this.targetAlpha = this.speedUpAlpha;
				this.targetEmitterLocalVelocity = this.maxEmitterLocalVelocity;
				rnd = this.speedUpEmitterRndVelocity;
				// From None, no branch matches and the previous smoothing time is kept. At start
				// that is the initial 0.02 s.
				if (this.curSpeedStatus == SpeedStatus.Normal)
				{
					this.curEmitterVelocityTime = 0.02f;
				}
				else if (this.curSpeedStatus == SpeedStatus.SpeedDown)
				{
					this.curEmitterVelocityTime = 0.02f;
				}
			}
			else if (newStatus == SpeedStatus.SpeedDown)
			{
				//speedDownStatus flag==2
				this.targetAlpha = this.speedDownAlpha;
				this.targetEmitterLocalVelocity = this.minEmitterLocalVelocity;
				if (this.curSpeedStatus == SpeedStatus.Normal)
				{
					this.curEmitterVelocityTime = 0.5f;
				}
				else if (this.curSpeedStatus == SpeedStatus.SpeedUp)
				{
					this.curEmitterVelocityTime = 0.5f;
				}
			}
			else if (newStatus == SpeedStatus.Normal)
			{
				//normalStatus
				this.targetEmitterLocalVelocity = this.normalEmitterLocalVelocity;
				this.targetAlpha = this.normalAlpha;
				if (this.curSpeedStatus == SpeedStatus.SpeedUp)
				{
					this.curEmitterVelocityTime = 0.5f;
				}
				else if (this.curSpeedStatus == SpeedStatus.SpeedDown)
				{
					this.curEmitterVelocityTime = 0.5f;
				}
			}
			this.curSpeedStatus = newStatus;
			// The SmoothDamp velocities are reset so each transition eases in from rest.
			this.curEmitterChangeVelocity = Vector3.zero;
			this.alphaChangeVelocity = 0;
			if (this.emitter != null)
			{
				this.emitter.rndVelocity = rnd;
			}
		}
	}
}
