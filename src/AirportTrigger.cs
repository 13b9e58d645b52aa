/*
 * Handles a landing attempt when the player's aircraft enters this trigger. A SetCanLanding
 * message arms it, and OnTriggerEnter checks speed and pitch: it either starts an approach or
 * destroys the player with 999 damage. During the approach, Update levels the aircraft and slows
 * it until speed drops below 0.5, then broadcasts LandingSuccess and destroys this trigger object.
 */
using UnityEngine;

public class AirportTrigger : MonoBehaviour
{
    bool isLanding;
    bool canLanding;
    Transform player;
    Transform modelTF;
    float speed;
	public bool isCarrier;
    Vector3 newForward = Vector3.zero;

    private void Awake()
    {
        Messenger<bool>.AddListener("SetCanLanding", SetCanLanding);
    }
    private void OnDestroy()
    {
        Messenger<bool>.RemoveListener("SetCanLanding", SetCanLanding);
    }

    private void Update()
    {
        if (isLanding && player != null)
        {
            // RotateTowards turns at most 6 degrees per call, so levelling runs at a rate per
            // frame, not per second.
            var newRotation = Quaternion.LookRotation(newForward);
            player.rotation = Quaternion.RotateTowards(player.rotation, newRotation, 6f);
            modelTF.localRotation = Quaternion.Lerp(modelTF.localRotation, Quaternion.identity, Time.deltaTime * 5);
			// On a carrier, speed loses a fraction (2 × deltaTime) each frame and eases out.
			// Otherwise it drops by 9 units per second, so from 100 it takes about 11 seconds to
			// fall below 0.5.
			if(isCarrier){
				speed = Mathf.Lerp(speed, 0f, Time.deltaTime * 2f);
			}else{
            	speed = Mathf.MoveTowards(speed, 0, 9f * Time.deltaTime);
			}
            player.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
            if (speed < 0.5f)
            {
                Messenger.Broadcast("LandingSuccess");
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.transform.root == MonoSingleton<GameInfo>.inst.Player.transform)
        {
            other.GetComponent<BoxCollider>().enabled = false;
            MyDebug.Debug.Log("Landing!!!");
            player = MonoSingleton<GameInfo>.inst.Player.transform;
            var um = player.GetComponent<UnitManager>();
            if (canLanding)
            {
                var pc = player.GetComponent<PlayerControl5>();
                var order = player.GetComponent<ExecuteOrder>();
                speed = pc.speedControl.playerSpeed;
                // This is the angle between forward and its horizontal projection, which is the
                // pitch size. Nose 45° down fails the 30° limit, as does any speed above 120.
                float angle = Vector3.Angle(player.forward, new Vector3(player.forward.x, 0, player.forward.z));
                newForward = new Vector3(player.forward.x, 0, player.forward.z);
                if (speed > 120f || angle > 30f)
                {
                    LandingFailed(um);
                    return;
                }
                MyDebug.Debug.Log("speed is: " + speed + "<<<<angle is: " + angle);
                isLanding = true;
                // Disabling ExecuteOrder stops its per-frame logic while Update moves the
                // aircraft.
                order.enabled = false;
                modelTF = player.Find("Fighter");
            }
            else
            {
                LandingFailed(um);
            }
        }
    }

    void LandingFailed(UnitManager um)
    {
        um.ApplyDamage(string.Empty, 999, DamageSource.Unknown);
    }

    void SetCanLanding(bool val)
    {
        canLanding = val;
    }
}
