/*
 * Drives a combo counter made of a combo number, a multiplier sprite and an attack number. Play
 * and Clear set the numbers after removing any iTween component left on this object. Convert sets
 * the attack value, then tweens the attack number upward from its Awake position. IsEffectComplete
 * is set when that tween finishes.
 */
using UnityEngine;

namespace JALLELIX
{
public class CombView : BattleBehaviour 
{
	[SerializeField] private UINumericLabel combNum;		// コンボの数
	[SerializeField] private UISprite combUnit;		// 倍の文字
	[SerializeField] private UINumericLabel attackNum;		// 素のダメージ
	private Vector3 attackBasePosition;


    public bool IsEffectComplete { get; private set; }
	protected override void Awake()
	{
		base.Awake();
		// The base position is captured once, so each convert tween starts from the same spot
		// instead of adding to the last one.
		this.attackBasePosition = this.attackNum.gameObject.transform.localPosition;
	}
	readonly float ATTACK_EFFECT_TIME = 0.6f;
	readonly Vector3 ATTACK_UP_AMOUNT = new Vector3( 0 , 3 , 0 );
   
    protected override void Start() 
	{	
		base.Start();

        this.IsEffectComplete = false;
        this.InitializeComb();
		this.InitializeAttack();
	}
	
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Removing the iTween component stops a tween still running from an earlier call; with none
	/// attached nothing happens.
	/// </summary>
	void InitializeComb()
	{
		var iTween = this.gameObject.GetComponent<iTween>();
		if( iTween == null )
			return;
		Destroy(iTween);
	}
	
	void InitializeAttack()
	{
		this.attackNum.gameObject.SetActive(true);
	}
	
	public void Play( int _comb_num , int _attack)
	{
        // Only the Convert tween's completion sets the flag again, so after Play alone it stays
        // false.
        this.IsEffectComplete = false;
		this.gameObject.SetActive(true);
		this.InitializeComb();
		this.StartComb(_comb_num , _attack );
	}
	
	public void Clear( )
	{
		this.InitializeComb();
		this.InitializeAttack();
		this.combNum.Value = 0;
		this.attackNum.Value = 0;
	}
	
	public void Convert( int _attack )
	{
		this.InitializeComb();
		this.attackNum.gameObject.SetActive(true);
		this.attackNum.Value = _attack;
		this.StartConvert();
	}
	
	void StartComb( int _comb_num , int _attack )
	{
		this.combNum.Value = _comb_num;
		this.attackNum.Value = _attack;
	}

	/// <summary>
	/// Moves the combo number and multiplier sprite by a relative offset, so repeated calls add up.
	/// </summary>
	void UpdateCombParam( Vector3 _value )
	{
		this.combNum.gameObject.transform.localPosition += _value;
		this.combUnit.gameObject.transform.localPosition += _value;
	}
	void StartConvert()
	{
		// iTween calls UpdateAttackParam with each interpolated Vector3 and CompleteAttackParam at
		// the end, both looked up by name, so renaming them breaks the callbacks.
		iTween.ValueTo(this.gameObject , iTween.Hash("from" , Vector3.zero ,
									  			     "to" , ATTACK_UP_AMOUNT ,
											      	 "time" , ATTACK_EFFECT_TIME ,
         												 "easetype" , iTween.EaseType.easeOutExpo ,
											      	 "onupdate" , "UpdateAttackParam" ,
         												 "onupdatetarget" , this.gameObject ,
         					 							 "oncomplete" , "CompleteAttackParam" ,
         												 "oncompletetarget" , this.gameObject));

	}
	void UpdateAttackParam( Vector3 _value )
	{
		// Each update places the number at its base position offset by the current tween value,
		// so the total rise is 3.
		this.attackNum.gameObject.transform.localPosition = this.attackBasePosition + _value;
	}
	void CompleteAttackParam()
	{
        this.IsEffectComplete = true;
	}
}
}
