/*
 * Easing functions that map elapsed time t over duration d to progress along a chosen curve,
 * mostly between 0 and 1. easeOut and easeIn normalise t by d and apply the curve; easeInOut and
 * easeOutIn join an easeIn and an easeOut half, each scaled to half the range.
 */
using UnityEngine;

public class Easing
{
	// 加速設定
	public enum Curve
	{
		Linear,
		Quadratic,
		Cubic,
		Quartic,
		Quintic,
		Sinusoidal,
		Exponential,
		Circular,
		Elastic,
		Bounce,
		Back,
		Num
	};
	public static float easeOut(float t, float d, Curve func)
	{
		// Reaching the full duration returns exactly 1, which curves like Exponential and Elastic
		// would otherwise only approach.
		if( t == d ) return 1.0f;
		t = t / d;
		
		switch( func )
		{
		case Curve.Linear:
			return t;
			
		case Curve.Quadratic:
			return t * (2.0f - t);
			
		case Curve.Cubic:
			t--;
			return t * t * t + 1;
			
		case Curve.Quartic:
			{
				t--;
				return -1.0f*(t * t * t * t - 1);
			}
			
		case Curve.Quintic:
			{
				t--;
				return t * t * t * t * t + 1;
			}
		case Curve.Sinusoidal:
			return Mathf.Sin(t * (Mathf.PI / 2.0f));
			
		case Curve.Exponential:
			return 1.0f - Mathf.Pow(2, -10 * t);
			
		case Curve.Circular:
			{
				t --;
				return Mathf.Sqrt(1 - t * t);
			}
			
			
		case Curve.Elastic:
			{
				// The elastic period is 0.3 of the duration and is applied to t*d, so the wobble
				// is measured in time units, with a quarter-period phase shift.
				float p = d * 0.3000000119209290f;
				float a = p / 4.0f;
				
				return (Mathf.Pow(2, -10 * t)) * Mathf.Sin( (t * d - a) * (2.0f * Mathf.PI) / p) + 1.0f;
			}
			
		case Curve.Bounce:
			// Four parabolic arcs; example t = 0.2 falls in the first, giving 7.5625 * 0.04 =
			// 0.3025.
			if( t < (1.0f/2.75f) ) 
			{
				return 7.5625f * t * t;
			} 
			else if( t < (2.0f / 2.75f) ) 
			{
				t -= (1.5f / 2.75f);
				return 7.5625f * t * t + 0.75f;
			} 
			else if( t < (2.5f / 2.75f) ) 
			{
				t -= (2.25f / 2.75f);
				return 7.5625f * t * t + 0.9375f;
			} 
			else 
			{
				t -= (2.625f / 2.75f);
				return 7.5625f * t * t + 0.984375f;
			}
			
		case Curve.Back:
			{
				t--;
				
				// s sets the overshoot: at t = 0.5 easeOut gives about 1.088 and easeIn about
				// -0.088.
				float s = 1.70158f;
				return t * t * ((s + 1.0f) * t + s) + 1;
			}
			
			
		// Num or an unknown value logs an error and falls through to the normalised t, the same as
		// Linear.
		default:
			Debug.LogError( "unknown easing function. " + func.ToString() );
			break;
		}
		
		
		return t;
	}
	public static float easeIn(float t, float d, Curve func)
	{
		if( t == 0.0f ) return 0.0f;
		if( t == d ) return 1.0f;
		t = t / d;
		
		switch( func )
		{
		case Curve.Linear:
			return t;
			
		case Curve.Quadratic:
			return t * t;
			
		case Curve.Cubic:
			return t * t * t;
			
		case Curve.Quartic:
			return t * t * t * t;
			
		case Curve.Quintic:
			return t * t * t * t * t;
		case Curve.Sinusoidal:
			return 1.0f - Mathf.Cos(t * (Mathf.PI / 2.0f));
		
		case Curve.Exponential:
			return Mathf.Pow(2, 10 * (t - 1.0f));
			
		case Curve.Circular:
			return 1.0f - Mathf.Sqrt(1 - t * t);
			
		case Curve.Elastic:
			{
				float p = d * 0.3000000119209290f;
				float a = p/4.0f;
				float z = 1.0f;
				float y = 2.0f;
				float x = 10.0f;
				float w = t - 1.0f;
				t = w;
				return -(z * Mathf.Pow(y, x * w) * Mathf.Sin( (t * d - a) * (2.0f * Mathf.PI) / p));
			}
			
		case Curve.Bounce:
			// Bounce-in mirrors bounce-out: 1 - easeOut(1 - t).
			return (1.0f - easeOut (1.0f - t, 1f, Curve.Bounce));
			
		case Curve.Back:
			return t * t * ((1.70158f + 1) * t - 1.70158f);
			
			
		default:
			Debug.LogError( "unknown easing function. " + func.ToString() );
			break;
		}
		
		
		return t;
	}
	public static float easeOutIn(float t, float d, Curve func)
	{
		if( t < d / 2.0f ) return easeOut( t * 2f, d, func ) * 0.5f;
		return easeIn( t * 2f - d, d, func ) * 0.5f + 0.5f;
	}
	
	public static float easeInOut(float t, float d, Curve func)
	{
		// Example: d = 2, t = 1.5 calls easeOut(1, 2), which normalises to 0.5; Linear gives 0.5 *
		// 0.5 + 0.5 = 0.75.
		if( t < d / 2.0f ) return easeIn( t * 2f, d, func ) * 0.5f;
		return easeOut( t * 2f - d, d, func ) * 0.5f + 0.5f;
	}
}
