/*
 * Adds tap and hold input to a card icon through a TriggerButton that must sit on the same object.
 * Awake takes the button and an optional UIDragScrollView, and Start hooks the button's tap and
 * hold callbacks. While the linked scroll view is dragging, both handlers mute the button sound
 * and raise nothing. A tap also needs CanTaped to pass. Initialize runs the base setup, links or
 * disables scrolling, then applies the selection flag.
 */
using System;
using JALLELIX;
using JALLELIX.Data;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// CardIcon用のボタン付きスクリプト
	/// </summary>
	[RequireComponent(typeof(TriggerButton))]
	public class CardIconButton: CardIcon
	{
		#region Event

		/// <summary>
		/// ボタン用
		/// </summary>
		public event Action<CardIconButton> Taped = delegate{};
		/// <summary>
		/// Both events start with an empty delegate, so raising them with no subscriber is
		/// harmless.
		/// </summary>
		public event Action<CardIconButton> Holded = delegate{};

		#endregion

		/// <summary>
		/// ボタンタグ
		/// </summary>
		public object ButtonTag{
			// Passes straight through to the TriggerButton; CardIconListControl stores the slot
			// index here as a boxed int.
			get{
				return button.Tag;
			}
			set{
				button.Tag = value;
			}
		}

		private TriggerButton button;
		private UIDragScrollView dragScrollView;

		/// <summary>
		/// ボタン
		/// </summary>
		public TriggerButton Button{
			get{
				return button;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			button = gameObject.GetComponent<TriggerButton>();
			dragScrollView = gameObject.GetComponent<UIDragScrollView>();
		}

		protected override void Start()
		{
			base.Start();
			// Registered in Start, after Awake has found the button; the middle callback slot is
			// left empty.
			button.SetTapEvent(OnTaped, null, OnHolded );
		}

		private void OnTaped(GameObject sender){
			// A release that ends a scroll drag counts as no tap: no sound and no event.
			if( dragScrollView != null &&
			    dragScrollView.scrollView != null &&
			    dragScrollView.scrollView.isDragging ){
				button.IsSePlay = false;
				return;
			}

			if( !CanTaped() ){
				button.IsSePlay = false;
				return;
			}

			// The sound plays only when the Taped event is actually raised.
			button.IsSePlay = true;
			Taped(this);
		}

		private void OnHolded(GameObject obj){
			if( dragScrollView != null &&
			    dragScrollView.scrollView != null &&
			    dragScrollView.scrollView.isDragging ){
				button.IsSePlay = false;
				return;
			}
			button.IsSePlay = true;
			Holded(this);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(UIScrollView scrollView, JALLELIX.Data.Card cardData, Type type, int index, bool isNew = false, bool isSelected = false ){
			Initialize(cardData, type, index, isNew);

			// This needs a UIDragScrollView on the object; without a scroll view, drag forwarding
			// is switched off.
			if( scrollView == null ){
				dragScrollView.enabled = false;
			} else {
				dragScrollView.scrollView = scrollView;
			}

			// Set after the base Initialize so the setter sees the new type when deciding whether
			// to show the check mark.
			IsSelected = isSelected;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(UIScrollView scrollView, int id, int evolutionStep, Type type, int index, bool isNew = false, bool isSelected = false ){
			Initialize( scrollView, new Card(id,evolutionStep), type, index, isNew, isSelected );
		}

		/// <summary>
		/// 限界突破ボーナスに入れるかどうか
		/// </summary>
		public void SetLimitOverOK(int baseCardID, int baseBreakCount, int baseBreakMax ){
			// Shows the limit-break mark when this card shares the base card's ID or is a
			// limit-break material, and the base still has breaks left. For example, base 2 of 3
			// shows it, 3 of 3 does not, and equipped cards never show it.
			if( Data == null ){
				return;
			}
			limitBreakIcon.gameObject.SetActive( false );

			if( isEquipment ){
				//装備中は何もしない
				return;
			}

			if( Data.ID == baseCardID ){
				//カードIDが一致
				if( baseBreakCount < baseBreakMax ){
					limitBreakIcon.gameObject.SetActive( true );
				}
			} else if( Data.IsLimitBreakMaterial ) {
				//限界突破用エネミーのため丸
				if( baseBreakCount < baseBreakMax ){
					limitBreakIcon.gameObject.SetActive( true );
				}
			}
		}

		/// <summary>
		/// Adds num to this object's widget depth and one more at each level down. For example, num
		/// 2 gives the root +2, children +3 and grandchildren +4; only a UISprite or, failing that,
		/// a UI2DSprite is changed.
		/// </summary>
		public void SetDepth(int num,Transform t=null)
		{
			if(t == null){
				t = this.gameObject.transform;
			}
			UISprite sp = t.gameObject.GetComponent<UISprite>();
			if(sp != null){
				sp.depth = sp.depth + num;
			}else{
				UI2DSprite sprite2D = t.gameObject.GetComponent<UI2DSprite>();
				if(sprite2D != null){
					sprite2D.depth = sprite2D.depth + num;
				}
			}
			num++;
			foreach (Transform child in t){
				SetDepth(num,child);
			}
		}

		private bool CanTaped(){
			// Disabled icons never tap; equipped icons tap only on BuilderBase and EvolutionBase
			// screens.
			if( !iconEnabled ){
				return false;
			}

			if( type != Type.BuilderBase &&
			    	type != Type.EvolutionBase &&
			    	isEquipment ){
				//進化,カードビルダー以外何もしない
				return false;
			}

			return true;
		}
	}
}
