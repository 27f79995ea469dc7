/*
 * Turns drag input on the sling into pull state and passes it on. PressEvent resets the pull.
 * PullEvent limits and stores the drag, moves the sling, updates the camera and power gauge, and
 * raises the drag event. ReleaseEvent either shoots through Context or returns the sling with
 * Relocation. Start attaches the BulletController and ShootControll listeners, and each event
 * starts with an empty handler, so raising one needs no null check.
 */
using UnityEngine;
using System;
using System.Linq;

namespace JALLELIX
{
public class SlingController : BattleBehaviour , IJallelixController
{
	private event Action<Vector3 , Vector3> slingDragEvent = (a , b) => {};
	private event Action slingPressEvent = () => {};
	private event Action<Vector3> slingReleaseEvent = ( a) => {};
	
	/// <summary>
	/// x = raw horizontal drag, y = vertical drag scaled and held at or above -PullLimit, z = swing
	/// from -1 to 1, w = pull strength from 0 to 1.
	/// </summary>
	private Vector4 totalPullAmount;

    private Vector3 SlingPosition { get; set; }
	public float PullRelativeAmount { get { return totalPullAmount.w; } }
	public float SwingAmount { get { return totalPullAmount.z; } }
    public Action<float> OnChangedPullStrength { get; set; }
    public int ShootStep { get; private set; }
	protected override void Awake()
	{
		base.Awake();
		SlingPosition = this.gameObject.transform.localPosition;
		totalPullAmount = Vector4.zero;
		OnChangedPullStrength = (float a) => { };
	}

	protected override void Start()
	{
		base.Start();
		slingDragEvent += this.Controller<BulletController>().DragSlingEvent;
		slingPressEvent += this.Controller<BulletController>().PressSlingEvent;
		slingReleaseEvent += this.Controller<BulletController>().ReleaseSlingEvent;

		slingDragEvent += this.Controller<ShootControll>().DragSlingEvent;
		slingReleaseEvent += this.Controller<ShootControll>().ReleaseSlingEvent;
		totalPullAmount = Vector4.zero;
	}
    // 引っ張る操作中の制御

    private const float PULL_COEFFICIENT = 1.5f;
    private const float SWING_COEFFICIENT = 0.75f;
	
    public void PullEvent(Vector2 _pull)
    {
        float pull_y = 0.0f;
        // Downward drags are negative: with PullLimit 100, a scaled drag of -150 is held at -100,
        // while upward drags pass through.
        if( (_pull.y * this.Controller<UIRootController>().ScreenRatio) > -this.BattleParameter.PullLimit)
        {
            pull_y = _pull.y * this.Controller<UIRootController>().ScreenRatio;
        }
        else
        {
            pull_y = -this.BattleParameter.PullLimit;
        }
        // z and w are relative to PullLimit. With ScreenRatio 1 and PullLimit 100, a drag of (50,
        // -80) gives z 0.5 and w 0.8, and any upward drag gives w 0. x is stored without
        // ScreenRatio.
        totalPullAmount = new Vector4(_pull.x , pull_y , Mathf.Clamp( _pull.x * this.Controller<UIRootController>().ScreenRatio / this.BattleParameter.PullLimit , -1f , 1f) , Mathf.Clamp( -_pull.y * this.Controller<UIRootController>().ScreenRatio / this.BattleParameter.PullLimit , 0f , 1f));
        OnChangedPullStrength(PullRelativeAmount);
		SetSlingPosition(totalPullAmount);
		// The camera gets the limited y value itself, not the 0 to 1 strength.
		this.Controller<SlingshotCameraController>().PullAmount = pull_y;
		slingDragEvent(this.gameObject.transform.position , totalPullAmount);
        UpdateImpactZoneSize(PullRelativeAmount);
    }
	
    public void PressEvent()
    {
       
		// Vector3.zero converts to a zero Vector4, so a press starts from no pull.
		totalPullAmount = Vector3.zero;
        slingPressEvent();
    }

    // 離した時のイベント
    public void ReleaseEvent()
    {
        slingReleaseEvent(totalPullAmount);
        if (this.Controller<ShootControll>().IsShootable)
        {
		    // The hit area is switched off before the shot, so no further pulls are taken during
		    // it.
		    this.Controller<PullHitAreaController>().HitAreaEnable = false;
            Context.ShootBullet();
        }
        else
        {
            Relocation();
        }
    }
	public void Relocation()
	{
		// Restores the camera, the rest position taken in Awake and the stored pull, then raises
		// the drag event with zero pull so listeners see no pull.
		this.Controller<SlingshotCameraController>().PullAmount = this.BattleParameter.DefaultBattleFiledOfView;
		this.gameObject.transform.localPosition = SlingPosition;
		this.totalPullAmount = Vector4.zero;
		slingDragEvent(this.gameObject.transform.position , Vector3.zero);
	}

	private void SetSlingPosition(Vector4 _pull_value)
	{
		// Swing is added in local space from the rest position, then the pull in world space along
		// the direction away from the shoot target, 1.5 × strength. Full swing z = 1 moves 0.75
		// local units sideways.
		var target_to_sling_normal = Vector3.Normalize( this.gameObject.transform.position - this.Controller<ShootTargetController>().gameObject.transform.position);
		var pull_amount_vertical = target_to_sling_normal * PULL_COEFFICIENT * _pull_value.w ;
		var pull_amount_horizontal = new Vector3( _pull_value.z , 0 ,0) * SWING_COEFFICIENT;
		this.gameObject.transform.localPosition = SlingPosition + pull_amount_horizontal;
		this.gameObject.transform.position += pull_amount_vertical;

	}

	private void UpdateImpactZoneSize(float strength)
	{
		// Steps are checked in list order, and the first whose Strength exceeds the current
		// strength wins. With steps at 0.3 and 0.7, strength 0.5 picks 0.7, and strength 1.0 falls
		// through to the last step.
		var gage_controller = this.Controller<PowerGaugeControll>();
		foreach (var step in this.BattleParameter.PowerGaugeShootStep)
		{
			if (strength < step.Strength)
			{
				gage_controller.ChangeImpactZoneSize(step.ZoneSize);
				this.ShootStep = step.Step;
				return;
			}
		}
		var last_step = this.BattleParameter.PowerGaugeShootStep.Last();
		gage_controller.ChangeImpactZoneSize(last_step.ZoneSize);
		this.ShootStep = last_step.Step;
	}
}
}
