/*
 * Animates a dropped coin drawn at half scale. PlayDrop plays the drop sound and moves the coin to
 * a random point around TargetAngle. The base class then draws it into the menu at TargetPos.
 */
using UnityEngine;

namespace JALLELIX
{
public class DropCoinView : DropViewBase
{
	static int SpreadCorrection = 20;	// 広がり方の補正
	public int TargetAngle { get; set; }

	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start() 
	{	
		base.Start();
		this.gameObject.transform.localScale = new Vector3( 0.5f , 0.5f , 1f );
	}
	
	protected override void Update()
	{
		base.Update();
	}

	public override void PlayDrop (Vector3 _target_pos)
	{
		base.PlayDrop (_target_pos);
		SpreadCoin();
	}
	
	void SpreadCoin()
	{
		var random = new JallelixRandom();
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ENEMY_DROP_COIN_AFTER);
		// For example, TargetAngle 90 picks from about 70 to 110 degrees, with the bounds as
		// JallelixRandom.Next treats them.
		int target_angle = random.Next(this.TargetAngle - SpreadCorrection , this.TargetAngle + SpreadCorrection );
		// x and y each take their own random distance from SpredMin to SpredMax, so the two
		// components need not share one radius.
		float x = random.Next(Controller<DropItemController>().SpredMin,Controller<DropItemController>().SpredMax) * Mathf.Cos(target_angle * Mathf.Deg2Rad);
		float y = random.Next(Controller<DropItemController>().SpredMin,Controller<DropItemController>().SpredMax) * Mathf.Sin(target_angle * Mathf.Deg2Rad);
		
		// The move is local to the parent; when it ends, iTween calls OnCompleteSpread by name.
		iTween.MoveTo(this.gameObject ,
		              iTween.Hash("x" , x ,
		                          "y" , y ,
		                          "time" , DropItemController.DropItemDropTime  , 
		                          "islocal" , true ,
		                          "easetype" , iTween.EaseType.easeOutQuint ,
		                          "oncomplete" , "OnCompleteSpread" , "oncompletetarget" , this.gameObject));
	}
	
	void OnCompleteSpread()
	{
		DrawnIntoMenu(TargetPos);
	}
	
	protected override void DrawnIntoMenu(Vector3 _target_pos)
	{
		base.DrawnIntoMenu(_target_pos);
	}
	
	protected override void OnCompleteDrop()
	{
		base.OnCompleteDrop();
	}
    
}
}
