/*
 * Shakes this object's local position in response to "ShakeCameraBegin" and "ShakeCameraEnd"
 * messages, acting only on messages whose ShakeType equals its own inspector-set shakeType. Awake
 * records the starting local position and subscribes, and OnDestroy unsubscribes. A begin message
 * sets isShaking and dispatches to an iTween shake or to the MovieShake coroutine. EndShake can be
 * reached from the end message or from iTween's oncomplete callback. It stops iTween and all
 * coroutines, puts the recorded position back and clears isShaking, so a new begin message is
 * accepted again.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CameraOffsetControl : MonoBehaviour 
{
	public ShakeType shakeType;

	private Transform myTransform;
	private Vector3 orgPosition;
    private bool isShaking;
    
    private void Awake()
	{
		myTransform = transform;	
        orgPosition = myTransform.localPosition;
        AddListener();
	}

	void OnDestroy()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        Messenger<ShakeType>.AddListener("ShakeCameraBegin", OnShakeCameraBegin);
        Messenger<ShakeType>.AddListener("ShakeCameraEnd", OnShakeCameraEnd);
    }

    private void RemoveListener()
    {
        Messenger<ShakeType>.RemoveListener("ShakeCameraBegin", OnShakeCameraBegin);
        Messenger<ShakeType>.RemoveListener("ShakeCameraEnd", OnShakeCameraEnd);
    }

    void OnShakeCameraBegin(ShakeType shakeType)
    {
        // A begin for another shake type is ignored. So is a repeat begin while a shake runs, so
        // one shake must reach EndShake before another can start.
        if (isShaking || shakeType != this.shakeType)
        {
            return;
        }
        isShaking = true;
        if(shakeType == ShakeType.LostSpeed)
        {
            OnLostSpeed();
        }
        else if (shakeType == ShakeType.ShootByMissile)
        {
            OnShootByMissile();
        }
        else if (shakeType == ShakeType.ShootByCannon)
        {
            OnShootByCannon();
        }
        else if (shakeType == ShakeType.CannonFire)
        {
            OnCannonFire();
        }
        else if(shakeType == ShakeType.UpSpeed)
        {
            OnUpSpeed();
        }
        else if(shakeType == ShakeType.NormalFly)
        {
            OnNormalFly();
        }
        else if(shakeType == ShakeType.MovieShake)
        {
            OnMovieShake();
        }
    }

    void OnShakeCameraEnd(ShakeType shakeType)
    {
        // An end for another type is ignored. EndShake itself returns early if nothing is shaking.
        if (shakeType != this.shakeType)
        {
            return;
        }
        EndShake();
    }

	#region 一般震动
    private void OnLostSpeed()
    {
    }

    private void OnShootByMissile()
    {
        // A half-second shake of up to 2 units per axis in local space, which keeps running when
        // time scale changes. When it finishes, iTween calls EndShake on this object, which
        // restores the original position.
        iTween.ShakePosition(gameObject, iTween.Hash("time", 0.5f, "amount", new Vector3(2f, 2f, 2f), "islocal", true,
                                                    "oncompletetarget", this.gameObject, "oncomplete", "EndShake",
                                                    "orienttopath", true,
                                                    "ignoretimescale", true));
    }

    private void OnShootByCannon()
    {
        iTween.ShakePosition(gameObject, iTween.Hash("time", 0.2f, "amount", new Vector3(0.5f, 0.5f, 0.5f), "islocal", true,
                                                    "oncompletetarget", this.gameObject, "oncomplete", "EndShake",
                                                    "orienttopath", true,
                                                    "ignoretimescale", true));
    }

    void OnCannonFire()
    {
        // Here "ignoretimescale" is false, so this very short 0.05-unit z kick slows or freezes
        // with game time.
        iTween.ShakePosition(gameObject, iTween.Hash("time", 0.02f, "amount", new Vector3(0f, 0f, 0.05f), "islocal", true,
                                                    "oncompletetarget", this.gameObject, "oncomplete", "EndShake",
                                                    "orienttopath", true,
                                                    "ignoretimescale", false));
    }

    private void OnUpSpeed()
    {
        // This shake loops with no oncomplete callback, so it stops only when an end message
        // reaches EndShake.
        iTween.ShakePosition(gameObject, iTween.Hash("time", 10, "amount", new Vector3(0.04f, 0.04f, 0.04f), "islocal", true,
                                                    "oncompletetarget", this.gameObject,
                                                    "orienttopath", true,
                                                    "looptype", iTween.LoopType.loop,
                                                    "ignoretimescale", false));

    }

    private void OnNormalFly()
    {
    }

    private void OnMovieShake()
    {
        // MovieShake is stopped and started by its string name, because StopCoroutine with a
        // string only stops coroutines that were started with that string.
        StopCoroutine("MovieShake");
        StartCoroutine("MovieShake");
    }

    IEnumerator MovieShake()
    {
        float scale = 0.1f;
        while (true)
        {
            // Each axis swings between -0.1 and 0.1 at 4, 2 and 1 rad/s. For example, at Time.time
            // = 0.5, x = 0.1·sin(2) ≈ 0.091 and y = 0.1·sin(1) ≈ 0.084.
            float xOffset = scale * Mathf.Sin(Time.time * 4);
            float yOffset = scale * Mathf.Sin(Time.time * 2);
            float zOffset = scale * Mathf.Sin(Time.time * 1);

            // This sets the local position outright rather than adding to orgPosition. EndShake
            // later restores orgPosition.
            myTransform.localPosition = new Vector3(xOffset, yOffset, zOffset);
            yield return null;
        }
    }

    IEnumerator FlyShake()
    {
        // This runs only on a NormalFly component and repeats while timeScale is exactly 1. Each
        // round starts a 2-second tiny shake, waits 2.1 to 3 seconds, then stops iTween.
        if(shakeType == ShakeType.NormalFly)
        {
            while(Time.timeScale == 1)
            {
                float randomTime = UnityEngine.Random.Range(2.1f, 3);
                isShaking = true;
                iTween.ShakePosition(gameObject, iTween.Hash("time", 2, "amount", new Vector3(0.008f, 0.008f, 0.008f), "islocal", true,
                                                        "oncompletetarget", this.gameObject,
                                                        "orienttopath", true,
                                                        "looptype", iTween.LoopType.none,
                                                        "ignoretimescale", false));
                randomTime = UnityEngine.Random.Range(2.1f, 3);
                // The wait uses real time, so a changed timeScale does not stretch it.
                float tmpTime = Time.realtimeSinceStartup;
                while ((Time.realtimeSinceStartup - tmpTime) < randomTime)
                {
                    yield return null;
                }
                iTween.Stop(gameObject);
                yield return null;
            }
        }
    }

	//震动结束
	private void EndShake()
    {
        // This guard lets EndShake run twice harmlessly, for example when an iTween oncomplete
        // arrives after an end message.
        if (!isShaking)
        {
            return;
        }
		iTween.Stop(gameObject);
        myTransform.localPosition = orgPosition;
		isShaking = false;
        // This also ends the endless MovieShake loop.
        StopAllCoroutines();
    }
	#endregion
}
