/*
 * Static per-frame integrators for smooth one-dimensional motion. Each call takes the current
 * position and the time already spent, adds this frame's displacement under a velocity profile
 * that covers distance in needtime, and writes the current speed to curV. All of them step by
 * Time.deltaTime, so the caller's usedtime should grow by that same amount each frame for the
 * clipping at phase ends to line up.
 */
using UnityEngine;

public class AerobaticsUtils{

	/// <summary>
	/// 开始平滑阻尼 - 从开始加速，到时间中点减速，然后停止
	/// </summary>
	/// <returns>The damp.</returns>
	/// <param name="distance">Distance.</param>
	/// <param name="curpos">Curpos.</param>
	/// <param name="curV">Current V.</param>
	/// <param name="usedtime">Usedtime.</param>
	/// <param name="needtime">Needtime.</param>
	public static float SmoothDamp(float distance,float curpos, ref float curV,float usedtime, float needtime){
		// Accelerates for the first half and decelerates for the second at the same magnitude, pa
		// = d / (T/2)², so each half covers d/2. For d = 4 and T = 2, pa = 4 and the peak speed at
		// 1 s is 4.
		float time = needtime*0.5f;
		float timepow = Mathf.Pow(time,2);
		float pa = distance / timepow;
		float pv;
		
		float resultPos = curpos;
		if(usedtime < time){
			pv = pa * usedtime;
			curV = pv;
			if(usedtime + Time.deltaTime <= time){
				resultPos += pv*Time.deltaTime + 0.5f*pa*Mathf.Pow(Time.deltaTime,2);
			}else{
				// A frame that crosses the midpoint is split: it accelerates up to the midpoint,
				// then decelerates from the peak speed lerpV.
				float lerpV = pa*time;
				resultPos += pv * (time-usedtime) + 0.5f*pa*Mathf.Pow(time-usedtime,2); 
				resultPos += lerpV*(Time.deltaTime+usedtime-time)-0.5f*pa*Mathf.Pow(Time.deltaTime+usedtime-time,2);
			}
		}else if(usedtime < needtime){
			pv = pa * (needtime - usedtime);
			curV = pv;
			if(usedtime + Time.deltaTime <= needtime){
				resultPos += pv * Time.deltaTime - 0.5f*pa*Mathf.Pow(Time.deltaTime,2);
			}else{
				resultPos += pv * (needtime-usedtime) - 0.5f*pa*Mathf.Pow(needtime-usedtime,2);
			}
		}else{
			curV = 0;
		}
		
		return resultPos;
	}
	
	/// <summary>
	/// 开始平滑阻尼 - 从初速度开始减速，然后停止
	/// </summary>
	/// <param name="distance">Distance.</param>
	/// <param name="curpos">Curpos.</param>
	/// <param name="curV">Current V.</param>
	/// <param name="usedtime">Usedtime.</param>
	/// <param name="needtime">Needtime.</param>
	public static float SmoothDampWithInitV(float distance, float curpos, ref float curV,float usedtime, float needtime,float proTime,float proInitV){
        float proTimeTime = needtime * proTime;
        float lerpTime = needtime - proTimeTime;
        float pv0 = proInitV;
		
		// Speed starts at proInitV times the peak pv, changes linearly to pv over the proTime
		// share of needtime, then falls linearly to 0. pv is chosen so the two areas sum to
		// distance. For d = 3, T = 2, proTime 0.5 and proInitV 2: pv = 1.5 and the start speed is
		// 3, giving 2.25 + 0.75 = 3.
		float pv = 2*distance/((1+pv0)*proTimeTime + lerpTime);
		float pv0time = pv * pv0;
		
		//体现在纵坐标上的就是公式
		//y轴为速度，x轴为时间
		float lerpa = (pv-pv0time)/proTimeTime;
		float lerpa2 = pv/lerpTime;
		
		float resultPos = curpos;
		if(usedtime < proTimeTime){
			curV = lerpa*usedtime + pv0time;
			if(usedtime + Time.deltaTime <= proTimeTime){				
				resultPos += curV*Time.deltaTime + 0.5f*lerpa*Mathf.Pow(Time.deltaTime,2);
			}else{
				resultPos += curV*(proTimeTime-usedtime) + 0.5f*lerpa*Mathf.Pow(proTimeTime-usedtime,2); 
				resultPos += pv*(Time.deltaTime+usedtime-proTimeTime)-0.5f*lerpa2*Mathf.Pow(Time.deltaTime+usedtime-proTimeTime,2);
			}
		}else if(usedtime < needtime){
			curV = lerpa2*(needtime-usedtime);
			if(usedtime + Time.deltaTime <= needtime){
				resultPos += curV*Time.deltaTime - 0.5f*lerpa2*Mathf.Pow(Time.deltaTime,2);
			}else{
				resultPos += curV*(needtime-usedtime) - 0.5f*lerpa2*Mathf.Pow(needtime-usedtime,2);
			}
		}else{
			curV = 0;
		}
		
		return resultPos;
	}
	

	/// <summary>
	/// 开始平滑阻尼 - 从初速度开始减速，然后停止
	/// </summary>
	/// <param name="distance">Distance.</param>
	/// <param name="curpos">Curpos.</param>
	/// <param name="curV">Current V.</param>
	/// <param name="usedtime">Usedtime.</param>
	/// <param name="needtime">Needtime.</param>
	public static float LerpDamp(float distance, float curpos, ref float curV,float usedtime, float needtime){
        float needtimePow = Mathf.Pow(needtime, 2);
        // Speed falls linearly from 2d/T to 0, and pv holds the deceleration 2d/T². For d = 3 and
        // T = 2, the start speed is 3 and the deceleration is 1.5.
        float pv = 2 * distance / needtimePow;
		float lerppv = pv*needtime;
		
		//体现在纵坐标上的就是公式
		//y轴为速度，x轴为时间
		
		float resultPos = curpos;
		if(usedtime < needtime){
			curV = lerppv - usedtime*pv;
			if(usedtime + Time.deltaTime <= needtime){
				float deltatime = Time.deltaTime;
				resultPos += curV*deltatime - 0.5f*pv*Mathf.Pow(deltatime,2);
			}else{
				//计算需要的时间
				float lastusedtime = needtime - usedtime;
				resultPos += curV*lastusedtime - 0.5f*pv*Mathf.Pow(lastusedtime,2);
			}
		}else{
			curV = 0;
		}
		
		return resultPos;
	}
	

	/// <summary>
	/// 开始平滑阻尼 - 呈等差数列不断增加
	/// </summary>
	/// <returns>The up.</returns>
	/// <param name="distance">Distance.</param>
	/// <param name="curpos">Curpos.</param>
	/// <param name="curV">Current V.</param>
	/// <param name="usedtime">Usedtime.</param>
	/// <param name="needtime">Needtime.</param>
	public static float LerpUp(float distance, float curpos, ref float curV,float usedtime, float needtime){
        float needtimePow = Mathf.Pow(needtime, 2);
        // Speed rises linearly from 0 with acceleration 2d/T², reaching 2d/T at needtime. curV is
        // zeroed once usedtime reaches needtime.
        float pv = 2 * distance / needtimePow;
		
		
		//体现在纵坐标上的就是公式
		//y轴为速度，x轴为时间
		
		float resultPos = curpos;
		if(usedtime < needtime){
			curV = usedtime*pv;
			if(usedtime + Time.deltaTime <= needtime){
				float deltatime = Time.deltaTime;
				resultPos += curV*deltatime + 0.5f*pv*Mathf.Pow(deltatime,2);
			}else{
				//计算需要的时间
				float lastusedtime = needtime - usedtime;
				resultPos += curV*lastusedtime + 0.5f*pv*Mathf.Pow(lastusedtime,2);
			}
		}else{
			curV = 0;
		}
		
		return resultPos;
	}
	
	
}
