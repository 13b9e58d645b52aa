/*
 * Bloom image effect for a camera. OnRenderImage runs passes 1 to 3 of one material through three
 * half-size temporary textures. Pass 0 then blends the result over the source. Start finds the
 * shader, checks support and creates the material; in play mode the component removes itself
 * instead. OnDamage sets agonyTint to 1, and the tint then fades out frame by frame.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class EF3MobileBloom : MonoBehaviour {
    public Color colorMix = Color.gray; 
    public float colorMixBlend = 0.25f;
    public float agonyTint = 0.0f;
    public float intensity = 0.25f;
    public float whiteRatio = 0.5f;

    private RenderTextureFormat rtFormat = RenderTextureFormat.ARGB32;
    private Shader bloomShader;
    private Material apply;

    // Use this for initialization
    void Start ()
    {
        if (Application.isPlaying)
        {
            Destroy(this);
            return;
        }

        if (IsLowDevice() == true)
        {
            Destroy(this);
            return;
        }

        FindShaders();
        CheckSupport(); // checking separately because needed for editor
        CreateMaterials();
        
        camera.depthTextureMode = DepthTextureMode.Depth;
    }

    private void FindShaders()
    {
        // The shader is looked up only if none is assigned yet.
        if (!bloomShader) bloomShader = Shader.Find("Hidden/EF3MobileBloom");
    }

    private void CreateMaterials()
    {
        if (!apply)
        {
            // DontSave keeps this editor-created material out of the scene and assets; OnDisable
            // frees it.
            apply = new Material(bloomShader);
            apply.hideFlags = HideFlags.DontSave;
        }
    }
	
	void OnDamage()
	{
		agonyTint = 1f;
	}

    private bool Supported()
    {
        return SystemInfo.supportsImageEffects && SystemInfo.supportsRenderTextures && bloomShader.isSupported;
    }

    private bool CheckSupport()
    {
        if (!Supported())
        {
            // Disabling the component stops OnRenderImage from being called.
            enabled = false;
            return false;
        }

        // Prefers the half-float ARGBHalf format and falls back to ARGB32.
        rtFormat = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf) ? RenderTextureFormat.ARGBHalf : RenderTextureFormat.ARGB32;
        return true;
    }


    void OnDisable()
    {
        if (apply)
        {
            // Setting apply to null lets CreateMaterials build a new material later.
            DestroyImmediate(apply);
            apply = null;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
		// At 2.75 per second, a tint of 1 falls back to 0 in about 0.36 s.
		agonyTint = Mathf.Clamp01( agonyTint - Time.deltaTime * 2.75f);

        // The textures are half the source size, for example 960x540 for a 1920x1080 source.
        RenderTexture rtA = RenderTexture.GetTemporary((int)(source.width / 2), (int)(source.height / 2), 0, rtFormat);
        RenderTexture rtB = RenderTexture.GetTemporary((int)(source.width / 2), (int)(source.height / 2), 0, rtFormat);
        RenderTexture rtC = RenderTexture.GetTemporary((int)(source.width / 2), (int)(source.height / 2), 0, rtFormat);

        apply.SetColor("_ColorMix", this.colorMix);
        // The w component is 1 - intensity - agonyTint. With the defaults it is 0.75; just after
        // damage it is 1 - 0.25 - 1 = -0.25. The x component is 0.25 * 0.25 = 0.0625.
        apply.SetVector("_Parameter", new Vector4(this.colorMixBlend * 0.25f, 0.0f, 0.0f, 1.0f - intensity - this.agonyTint));

        Graphics.Blit(source, rtA, apply, 1);
        Graphics.Blit(rtA, rtB, apply, 2);
        Graphics.Blit(rtB, rtC, apply, 3);

        // rtC holds the output of the three chained passes. It is bound as _Bloom for the final
        // pass, which reads the full-size source.
        apply.SetTexture("_Bloom", rtC);
        apply.SetFloat("_WhiteRatio", whiteRatio);
        Graphics.Blit(source, destination, apply, 0);

        // The temporaries are released only after the final blit, because that blit still reads
        // rtC.
        RenderTexture.ReleaseTemporary(rtA);
        RenderTexture.ReleaseTemporary(rtB);
        RenderTexture.ReleaseTemporary(rtC);
    }
	
	bool IsLowDevice()
	{
		if(SystemInfo.graphicsMemorySize > 256)
		{
			return true;
		}
		
		return false;
	}
}
