/*
 * Awake caches the UISprite and, when autoAdjustLength is set, takes its width as the full bar
 * length. Setting CurrentValue clamps it to 0..max, stores the fraction in per, sets the sprite
 * width to per times length and hides the GameObject at zero.
 */
using UnityEngine;

namespace JALLELIX
{
/// <summary>
/// Gauge that resizes a sprite bar by its value.
/// </summary>
[RequireComponent( typeof( UISprite ) )]
public class SpriteGauge : GaugeBase
{

	private UISprite	barSprite;
	
	[SerializeField]
	private bool		autoAdjustLength	= false;
	[SerializeField]
	private int			max					= 0;
	[SerializeField]
	private int			length				= 100;
	[SerializeField]
	private float		param				= 0f;
	[SerializeField]
	private float		per					= 0f;
	
	protected override void Awake()
	{
		base.Awake();

		barSprite	= gameObject.GetComponent<UISprite>();
		
		if ( autoAdjustLength )
		{
			length	= barSprite.width;
		}
	}
	
	public Color color
	{
		set
		{
			barSprite.color	= value;
		}
	}
	
	public override float CurrentValue
	{
		get
		{
			return param;
		}
		set
		{
			param	= value;
			if ( param > max )
			{
				param	= max;
			}
			else if ( param < 0 )
			{
				param	= 0;
			}
			
			// Example: max 200, length 100 and value 50 give per 0.25 and width 25. max defaults
			// to 0, so MaxValue needs setting first.
			per = param / (float)max;
			
			if ( per <= 0f )
			{
				gameObject.SetActive( false );
			}
			else
			{
				gameObject.SetActive( true );
				
				barSprite.width = (int)( per * length );
			}
		}
	}
	
	public override int MaxValue
	{
		get
		{
			return max;
		}
		set
		{
			// The current value is not re-applied, so the bar changes only on the next
			// CurrentValue or Per write.
			max	= value;
		}
	}
	public float Per
	{
		get
		{
			return per;
		}
		set
		{
			per = value;
			
			// Only exactly zero hides the object. Other values resize the bar without clamping
			// per.
			if ( per == 0f )
			{
				gameObject.SetActive( false );
			}
			else
			{
				barSprite.width = (int)( per * length );
			}
		}
	}

}
}
