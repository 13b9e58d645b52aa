/*
 * Pooled explosion effect. Play restarts its visible particle systems and sprite animations, turns
 * the sprites toward the current camera, and schedules End after lastTime seconds. End stops the
 * sprites and returns the object to the pool named in Play.
 */
using UnityEngine;

public class ExplosionParticlesControl : MonoBehaviour {

	public ParticleSystem[] particleSystems;
	public SpriteAnimationControl[] spriteAnims;
	[HideInInspector]
	public string poolName;
    private Transform bindTrans;
	private float startPlayTime;

	public float lastTime = 1f;

	public void End(){

		for (int i = 0; i < spriteAnims.Length; i++) {
			var spriteAnim = spriteAnims[i];
			if (spriteAnim != null){
				spriteAnim.Stop();
			}
		}
		MonoSingleton<PoolManager>.inst.Unspawn(poolName,gameObject);
	}

    public void Play(string poolName, Transform bindTrans = null)
    {
        this.bindTrans = bindTrans;
        // End is scheduled before anything else, so it runs lastTime seconds later whatever the
        // visibility checks below decide; with the default of 1 the effect goes back after one
        // second.
        Invoke("End", lastTime);
        this.poolName = poolName;
		foreach (var particleSystem in particleSystems) {
			if (particleSystem != null && particleSystem.gameObject.activeInHierarchy) {
				// Only systems that are already visible are restarted; the rest keep whatever
				// state they had.
				if (particleSystem.renderer.isVisible) {
					particleSystem.Stop ();
					particleSystem.Clear ();
					particleSystem.Play ();
				}
			}
		}
		for (int i = 0; i < spriteAnims.Length; i++) {
			var spriteAnim = spriteAnims[i];
			if (spriteAnim != null){
                var cam = GetCamera ();
                if (cam != null) {
                    spriteAnim.transform.LookAt(cam.transform);    
                }
                if(spriteAnim.renderer.isVisible){
					spriteAnim.Play ();
				}
			}
		}
		startPlayTime = Time.time;
		// Called once directly so position and facing are applied before the first frame.
		Update ();
	}

    void Update()
    {
        for (int i = 0; i < spriteAnims.Length; i++)
        {
            var spriteAnim = spriteAnims[i];
            if (spriteAnim != null && spriteAnim.renderer.isVisible)
            {
                // The effect follows bindTrans only for the first 0.1 s after Play, and only while
                // a sprite animation is visible.
                if (bindTrans != null && Time.time - startPlayTime < 0.1f)
                {
                    gameObject.transform.position = bindTrans.position;
                }
                var cam = GetCamera();
                if (cam != null)
                {
                    // Passing the sprite's own up vector keeps its roll while it turns to face the
                    // camera.
                    spriteAnim.transform.LookAt(cam.transform, spriteAnim.transform.up);
                }                
            }
        }
    }

    Camera GetCamera()
    {
        if (MonoSingleton<CameraManager>.Exist())
        {
            return MonoSingleton<CameraManager>.inst.CurrentCamera;
        }
        return null;
    }
}
