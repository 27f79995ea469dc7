/*
 * A single dialog button that shows a caption and sprite for its result and raises OnTapedButton
 * with that result when tapped. Awake looks up the button, the CaptionLabel child and the frame
 * sprite, Start hooks the tap, and SetButtonType sets the look. After one tap the button ignores
 * further taps until Enabled is set back to true.
 */
using UnityEngine;

namespace JALLELIX {
	[RequireComponent(typeof(UISpriteButton))]
	public class DialogButton : JallelixBehaviour {

		// フィールド

		UISpriteButton					button				= null;		
		bool							buttonEnable		= false;
		
		UILabel							captionLabel		= null;
		UISprite						frameSprite			= null;


// プロパティ

		public event System.Action< DialogManager.DIALOG_RESULT > OnTapedButton = delegate {};
		public DialogManager.DIALOG_RESULT Result {
			get; set;
		}

		public bool Enabled {
			get { return buttonEnable; }
			set { buttonEnable = value; }
		}


// シューティングメソッド
		
		/////////////////////////////////////////////////////////////////
		
		// 初期化
		protected override void Awake() {
			base.Awake();
			
			buttonEnable	= true;
			button			= gameObject.GetComponent<UISpriteButton>();
			captionLabel	= transform.FindChild( "CaptionLabel" ).GetComponent< UILabel >();
			frameSprite		= gameObject.GetComponent<UISprite>();
		}
		
		// 初期化後、初回のUpdateの前
		protected override void Start () {
			base.Start();

			button.SetTapEvent( OnClicked, null, null, null );
		}
		
		// 毎フレーム呼ばれます
		protected override void Update () {
		}

// インプリメンテーション

		// ボタンタイプセット
		public void SetButtonType( DialogManager.DIALOG_RESULT result ) {
			// Any result outside the four cases keeps the Button01 sprite and leaves the caption
			// unchanged.
			string sprite_name = "Button01";

			switch( result ) {
				case DialogManager.DIALOG_RESULT.OK: {
					sprite_name			= "Button01";
					captionLabel.text	= "OK";
					
					break;
				}
					
				case DialogManager.DIALOG_RESULT.YES: {
					sprite_name			= "Button01";
					captionLabel.text	= "はい";
					
					break;
				}

				case DialogManager.DIALOG_RESULT.NO: {
					sprite_name			= "Button02";
					captionLabel.text	= "いいえ";
					// NO and CANCEL also switch the tap sound to the back cue; OK and YES keep the
					// button's own.
					button.TapSEID		= AtomCueList.BGM_SE_VC.SE_MENU_BACK;
					
					break;
				}

				case DialogManager.DIALOG_RESULT.CANCEL: {
					sprite_name			= "Button02";
					captionLabel.text	= "キャンセル";
					button.TapSEID		= AtomCueList.BGM_SE_VC.SE_MENU_BACK;
					
					break;
				}
			}
			
			frameSprite.spriteName		= sprite_name;
					
			button.SetSpriteNames( sprite_name, sprite_name, "Button04" );
		}

		// ボタンクリック
		void OnClicked( GameObject obj) {
			if( !buttonEnable ) {
				return;
			}

			OnTapedButton( Result );
			// Cleared after the event, so each enable allows only one result;
			// CommonDialogBase.Refresh sets it back.
			buttonEnable		= false;
		}
	}
}
