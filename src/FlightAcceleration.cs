/*
 * Turns the device accelerometer into a two-axis tilt, in radians, measured against a neutral pose
 * that setNeutralVector records. Until setNeutralVector runs, the axes ax and az are zero, so
 * every reading maps to zero tilt. OnUpdate refreshes the shared currentAcceleration each frame
 * and forces it to zero while BattleManager reports a movie.
 */
using UnityEngine;

public class FlightAcceleration
{
	private static Vector3 ax;
	private static Vector3 ay;
	private static Vector3 az;

    static Vector3 _currentAcceleration = Vector3.zero;
	
	private static float arcCos90Radius = Mathf.PI / 2;

	static Vector3 _neutralVector3 = new Vector3(-0.63f, 0, -0.92f);

	/// <summary>
	/// Per-axis tilt limit in radians, about 23.7 degrees. FlyControl divides by it to turn tilt
	/// into a 0 to 1 progress.
	/// </summary>
	public static Vector3 _maxRadiusGap = new Vector3(0.414447761f, 0.414447761f, 0);
    public static Vector3 currentAcceleration
    {

        get
        {

            return _currentAcceleration;

        }
    }

	public static Vector3 maxAcceleration {

		get {
			return _maxRadiusGap;
		}
	}
	
    public static void OnUpdate()
    {

        _currentAcceleration = getFighterAcceleration();
        if (BattleManager.Inst.isInMovie)
        {
            _currentAcceleration = Vector3.zero;
        }
    }
	
	
	public static void setNeutralVector()
	{
        _neutralVector3 = Input.acceleration;
        CalcArgsAfterResetNeutral();
	}
	
	static Vector3 getFighterAcceleration(){
		
		
		Vector3 accelerator = getAccelerator2();
		return ClampAccelerator(accelerator);
	}
	
    static Vector3 getAccelerator2()
	{
        Vector3 fa = Input.acceleration.normalized;
		
		Vector3 accelerator = Vector3.zero;
        accelerator.x = Vector3.Dot(fa, ax);
        accelerator.y = -Vector3.Dot(fa, az);

        // pi/2 minus acos of the dot product is the tilt angle away from the plane normal to each
        // axis. A dot of 0.5 gives 0.5236, which the clamp cuts to 0.4144.
        accelerator.x = arcCos90Radius - Mathf.Acos(accelerator.x);
        accelerator.y = arcCos90Radius - Mathf.Acos(accelerator.y);


	    // The player's invert setting flips only the vertical axis.
	    if (MonoSingleton<LocalUserProfileManager>.inst.IsRevertY)
	    {
	        accelerator.y = -accelerator.y;
	    }
      
		return accelerator;
	}
	
	
	static Vector3 ClampAccelerator(Vector3 accelerator)
	{

        float x = accelerator.x;

        float y = accelerator.y;
        
        x = Mathf.Clamp(x, -_maxRadiusGap.x, _maxRadiusGap.x);
        y = Mathf.Clamp(y, -_maxRadiusGap.y, _maxRadiusGap.y);
		
		return new Vector3(x, y, 0);
	}


    private static void CalcArgsAfterResetNeutral()
    {
        ax = new Vector3(1f, 0, 0);
        ay = _neutralVector3;
        // Crossing twice leaves az and ax both perpendicular to the neutral vector, with ax kept
        // in the plane of world x and that vector.
        az = Vector3.Cross(ay, ax).normalized;
        ax = Vector3.Cross(az, ay).normalized;
        ay = ay.normalized;
    }

    public static void ResetInput()
    {
        Input.ResetInputAxes();
    }
}
