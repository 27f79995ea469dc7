/*
 * Adds button behaviour to the 2D sprite widget through the TriggerButton on the same object.
 * Awake registers tap, drag, press, release and drag-out handlers, plus a flick handler that does
 * nothing, and then disables the button. Every handler forwards its event in one of two ways. If
 * TouchLinkObject is set, it goes to the IButtonProperty on that object. Failing that, it goes to
 * NotifyTarget with an ID and this object. If neither is set, nothing is sent.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// GUIクラス
	/// </summary>
	[RequireComponent(typeof(TriggerButton))]
	public class ImageUI2DSpriteButton : ImageUI2DSprite, IButtonProperty
	{
		/// <summary>
		/// Fallback receiver for events. It is used only while touchLinkObject is null, and is
		/// given an ID instead of the sender.
		/// </summary>
		[Header("ImageUI2DSpriteSetting")]
		[SerializeField]
		private ScenarioScripts notifyTarget;	//通知するシナリオ

		/// <summary>
		/// Takes precedence over notifyTarget. Every event is passed to the IButtonProperty
		/// component found on this object.
		/// </summary>
		[SerializeField]
		private GameObject touchLinkObject;	//イベント通知オブジェクト

		private TriggerButton button;			//ボタンオブジェクト

		/// <summary>
		/// Left at 0 to mean "use NameID" when notifying the scenario.
		/// </summary>
		private int touchID;

		/// <summary>
		/// ボタンオブジェクト
		/// </summary>
		private TriggerButton Button
		{
			// Fetches the TriggerButton once and caches it in button.
			get { return button ?? (button = gameObject.GetComponent<TriggerButton>()); }
		}
		/// <summary>
		/// 通知するシナリオ
		/// </summary>
		public ScenarioScripts NotifyTarget
		{
			get { return notifyTarget; }
			set { notifyTarget = value; }
		}
		/// <summary>
		/// イベントを受け取るオブジェクト
		/// </summary>
		public GameObject TouchLinkObject
		{
			get { return touchLinkObject; }
			set { touchLinkObject = value; }
		}
		/// <summary>
		/// イベント通知時に使用する番号
		/// </summary>
		public int TouchID
		{
			get { return touchID; }
			set { touchID = value; }
		}
		/// <summary>
		/// 動作有効フラグ
		/// </summary>
		public bool Enable
		{
			// Reads and writes the TriggerButton's own flag; this class keeps no copy.
			get { return Button.Enable; }
			set { Button.Enable = value; }
		}
		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			UpdateParam();
			Button.SetTapEvent(TapEvent);
			Button.SetDragEvent(DragEvent, PressEvent, ReleaseEvent);
			Button.SetDragOutEvent(DragOutEvent);
			// Registers a flick callback that returns immediately, with the horizontal flick type
			// and 10 as its last argument, so flicks on this button produce no event here.
			Button.SetFlickEvent(
				(GameObject _sender, FLICK_DIRECTION _dir) =>{return;}, 
				NGUIButtonBase.FLICK_TYPE.HORIZON, 
				10
			);
			// The button starts disabled, so none of the handlers above fire until Enable is set
			// to true.
			Button.Enable = false;
			// Cleared so notifications use NameID until an ID is assigned.
			TouchID = 0;
		}
		/// <summary>
		/// 初回の更新前処理
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}
		/// <summary>
		/// 更新処理
		/// </summary>
		protected override void Update()
		{
		}
		/// <summary>
		/// パラメータ更新
		/// </summary>
		public override void UpdateParam()
		{
			base.UpdateParam();
		}
		/// <summary>
		/// 押下下時イベント
		/// </summary>
		/// <param name="_sender">送信オブジェクト</param>
		public void TapEvent(GameObject _sender)
		{
			if(TouchLinkObject != null)
			{
				//通知オブジェクトが指定されていたらオブジェクトにイベントを送信
				IButtonProperty button = TouchLinkObject.GetComponent<IButtonProperty>();
				// Relies on the linked object having an IButtonProperty component; the original
				// sender is forwarded, not this object.
				button.TapEvent(_sender);
			}
			else if(NotifyTarget != null)
			{
				// With TouchID 0 the scenario gets NameID; with TouchID 3 it gets 3.
				NotifyTarget.TapEvent(TouchID != 0 ? TouchID : NameID, this.gameObject);
			}
		}
		/// <summary>
		/// 押下時イベント
		/// </summary>
		/// <param name="_sender">送信オブジェクト</param>
		public void PressEvent(GameObject _sender)
		{
			if(TouchLinkObject != null)
			{
				//通知オブジェクトが指定されていたらオブジェクトにイベントを送信
				IButtonProperty button = TouchLinkObject.GetComponent<IButtonProperty>();
				button.PressEvent(_sender);
			}
			else if(NotifyTarget != null)
			{
				NotifyTarget.PressEvent(TouchID != 0 ? TouchID : NameID, this.gameObject);
			}
		}
		/// <summary>
		/// 押下終了時イベント
		/// </summary>
		/// <param name="_sender">送信オブジェクト</param>
		public void ReleaseEvent(GameObject _sender)
		{ 
			if(TouchLinkObject != null)
			{
				//通知オブジェクトが指定されていたらオブジェクトにイベントを送信
				IButtonProperty button = TouchLinkObject.GetComponent<IButtonProperty>();
				button.ReleaseEvent(_sender);
			}
			else if(NotifyTarget != null)
			{
				NotifyTarget.ReleaseEvent(TouchID != 0 ? TouchID : NameID, this.gameObject);
			}
		}
		/// <summary>
		/// 長押し時イベント
		/// </summary>
		/// <param name="_sender">送信オブジェクト</param>
		public void HoldEvent(GameObject _sender)
		{
			if(TouchLinkObject != null)
			{
				//通知オブジェクトが指定されていたらオブジェクトにイベントを送信
				IButtonProperty button = TouchLinkObject.GetComponent<IButtonProperty>();
				button.HoldEvent(_sender);
			}
			else if(NotifyTarget != null)
			{
				NotifyTarget.HoldEvent(TouchID != 0 ? TouchID : NameID, this.gameObject);
			}
		}
		/// <summary>
		/// ドラッグ時イベント
		/// </summary>
		/// <param name="_sender">送信オブジェクト</param>
		/// <param name="_delta">移動量</param>
		public void DragEvent(GameObject _sender, Vector2 _delta)
		{
			if(TouchLinkObject != null)
			{
				//通知オブジェクトが指定されていたらオブジェクトにイベントを送信
				IButtonProperty button = TouchLinkObject.GetComponent<IButtonProperty>();
				button.DragEvent(_sender, _delta);
			}
			else if(NotifyTarget != null)
			{
				// The movement delta is passed through unchanged on both routes.
				NotifyTarget.DragEvent(TouchID != 0 ? TouchID : NameID, _delta, this.gameObject);
			}

		}
		/// <summary>
		/// ドラッグ終了時イベント
		/// </summary>
		/// <param name="_sender">送信オブジェクト</param>
		public void DragOutEvent(GameObject _sender)
		{
			if(TouchLinkObject != null)
			{
				//通知オブジェクトが指定されていたらオブジェクトにイベントを送信
				IButtonProperty button = TouchLinkObject.GetComponent<IButtonProperty>();
				button.DragOutEvent(_sender);
			}
			else if(NotifyTarget != null)
			{
				NotifyTarget.DragOutEvent(TouchID != 0 ? TouchID : NameID, this.gameObject);
			}
		}
	}
}
