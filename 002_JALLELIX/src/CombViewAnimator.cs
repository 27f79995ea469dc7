/*
 * Plays the combo counter's animations through an Animator whose integer parameter "State" marks
 * the phase: Start while values are shown, CombRemove while converting, AttackRemove while
 * clearing. Stop passes to the base Stop only during AttackRemove and is ignored in the other
 * phases.
 */
using UnityEngine;

namespace JALLELIX
{
public class CombViewAnimator : AnimatorControll
{
	[SerializeField] private UILabel combNumberLabel;		// コンボの数
	[SerializeField] private UILabel attackNumberLabel;		// 素のダメージ
    
    /// <summary>
    /// The values 0, 1 and 2 are written to the Animator's State parameter, so reordering the
    /// members changes what the animator receives.
    /// </summary>
    enum State
    {
        Start,
        CombRemove,
        AttackRemove,
    }

	private int CombValue { set {  combNumberLabel.text = value.ToString();} }
	private int AttackValue { set {  attackNumberLabel.text = value.ToString();} }
	public bool Active 
	{
		get { return this.gameObject.activeInHierarchy; }
		set { this.gameObject.SetActive( value );}
	}
	public Color Color
	{ set{ combNumberLabel.color = value ; } }

	protected override void Awake()
	{
		base.Awake();
		// Counters start hidden; SetValue is what shows them.
		this.Active = false;
	}
	public override void Stop()
	{
		int state = this.Animator.GetInteger("State");
		if( state == (int)State.AttackRemove)
			base.Stop();

	}

	public void SetValue(int _comb , int _attack)
	{
		// A combo of zero or less leaves the counter hidden or unchanged.
		if( _comb <= 0)
			return;
		
		if(this.Active == false)
			this.Active = true;

		this.CombValue = _comb;
		this.AttackValue = _attack;

		this.PlayStartAnimation();
	}

	void PlayStartAnimation()
	{
		this.Animator.enabled = true;
		this.Animator.SetInteger("State" , (int)State.Start);
		base.PlayAnimation("CombViewStart" , true );
	}

	public void PlayConvert()
	{
		this.Animator.enabled = true;
		this.Animator.SetInteger("State" , (int)State.CombRemove);
		base.PlayAnimation("CombCountRemove" , true );
	}

	public void PlayRemove()
	{
		this.Animator.enabled = true;
		this.Animator.SetInteger("State" , (int)State.AttackRemove);
		base.PlayAnimation("CombAttackRemove" , true );
	}
}
}
