/*
 * Adjusts a particle emitter's airflow velocity in response to speed-change messages, and hides
 * the renderer while a battle movie plays. Each message moves localVelocity only a Time.deltaTime
 * fraction of the way toward its target, so the change builds up only while the message keeps
 * arriving.
 */
using UnityEngine;

//飞机气流控制
public class AirFlowControl : MonoBehaviour {

    private Renderer myRenderer;
    private ParticleEmitter emitter;

	//最小气流速度
	private Vector3 minVelocity = new Vector3(0,0,-30);
	//最大气流速度
	private Vector3 maxVelocity = new Vector3(0,0,-90);
	//一般气流速度
	private Vector3 normalVelocity = new Vector3(0,0,-60);
    

    void Awake()
    {
        // Listeners are added here and removed in OnDestroy, so Messenger keeps no handlers for
        // this object once it is destroyed.
        Messenger.AddListener("InDownSpeed", SpeedDown);
        Messenger.AddListener("InUpSpeed", SpeedUp);
        Messenger.AddListener("InAdjustSpeed", SpeedNormal);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("InDownSpeed", SpeedDown);
        Messenger.RemoveListener("InUpSpeed", SpeedUp);
        Messenger.RemoveListener("InAdjustSpeed", SpeedNormal);
    }
	// Use this for initialization
	void Start () {
        emitter = GetComponent<ParticleEmitter>();
        myRenderer = renderer;
	}
	
	// Update is called once per frame
	void Update () {

        // Nothing in this class enables the renderer again after the movie.
        if (BattleManager.Exist() && BattleManager.Inst.isInMovie)
        {
            if (myRenderer.enabled == true)
            {
                myRenderer.enabled = false;
            }
            return;
        }
	}

    void SpeedDown()
    {
		emitter.localVelocity = Vector3.Lerp(emitter.localVelocity,minVelocity,Time.deltaTime);
	}
	

	void SpeedUp(){
		emitter.localVelocity = Vector3.Lerp(emitter.localVelocity,maxVelocity,Time.deltaTime);
	}
	
	void SpeedNormal(){
		emitter.localVelocity = Vector3.Lerp(emitter.localVelocity,normalVelocity,Time.deltaTime);
	}
}
