/*
 * Shows a card obtained from the gacha, with a message, a rarity badge and a new marker. For
 * ordinary rarities, SetCardData sets everything up at once; for super special rare, it first
 * plays a timed reveal coroutine. Both paths end in the private SetCardData overload, which sets
 * the badge and the sound. The OK button is wired only once the card is shown, and its result
 * reaches the receiver when the close completes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Data;

namespace JALLELIX
{
    public class WeaponCardDialog : DialogBase
    {
		[SerializeField]
		private UISpriteButton okButton;

        //関連オブジェクト
		[SerializeField]
		private GameObject cardObj;
		[SerializeField]
		private UILabel messageLabel;
		[SerializeField]
		private GameObject newIcon;
		[SerializeField]
		private GameObject rarityIcon;
		
		[SerializeField]
		private GameObject flash;
		[SerializeField]
		private GameObject ssrAppear;
		[SerializeField]
		private GameObject ssrFlash;
		[SerializeField]
		private GameObject objectRoot;

        private Data.Card data;

        private Action callback;

        [SerializeField]
        private float cardAppearTime = 2.5f;

        private Rarity rarity = Rarity.Normal;

        //ガチャで出てきたカードのデータを生成
        protected override void Awake()
        {
			base.Awake ();
            gameObject.transform.localScale = new Vector3 (0.0f, 0.0f, 1.0f);
        }  

        public void SetCardData(Data.Card _data, bool newFlg, Action _callback = null)
        {
            // Reset first so that a call with null data shows the Normal badge; with null data,
            // the card, button and callback are left untouched.
            rarity = Rarity.Normal;

			if (_data != null)
			{
				data = _data;

				messageLabel.text = data.CardName + "を獲得しました！";

				rarity = data.Rarity;
				callback = _callback;

				// Returns early, so the badge, the new marker and the callback wait until the
				// coroutine reveals the card.
				if (rarity == Rarity.SuperSpecialRare)
				{
					// 演出
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( AtomCueList.BGM_SE_VC.SE_GATYA_NEWCARD_RARITY );
					StartCoroutine (CardAppear_Coroutine(newFlg));
					return;
				}
				else
				{
					cardObj.GetComponent<CardObject>().Initialize(data);
					okButton.SetTapEvent(OnCloseButton);
					if (callback != null)
					{
						callback();
					}
				}
			}
			
			SetCardData(newFlg);
        }


        private void SetCardData(bool newFlg) 
        {
            if( newFlg )
            {
                newIcon.SetActive(true);
            }
            else
            {
                newIcon.SetActive(false);
            }

            rarityIcon.SetActive(true);
            string spriteName = "rarity_N";
			// Normal, Rare and SuperRare play the standard sound here. SuperSpecialRare plays none
			// here, because the public SetCardData already played its own sound, and it only hides
			// the flash.
			switch( rarity )
            {
                case Rarity.Normal: 
                    spriteName="rarity_N";
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( AtomCueList.BGM_SE_VC.SE_GATYA_NEWCARD );
                    break;    
                case Rarity.Rare: 
                    spriteName="rarity_R";
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( AtomCueList.BGM_SE_VC.SE_GATYA_NEWCARD );
                    break; 
                case Rarity.SuperRare:
                    spriteName="rarity_SR";
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( AtomCueList.BGM_SE_VC.SE_GATYA_NEWCARD );
                    break;  
                case Rarity.SuperSpecialRare: 
                    spriteName="rarity_SSR";
                    flash.SetActive(false);
                    break;
            }

            rarityIcon.GetComponent<UISprite>().spriteName = spriteName;
        }

		public IEnumerator CardAppear_Coroutine(bool newFlg)
		{
			objectRoot.SetActive(false);
			ssrAppear.SetActive(true);

			// The card root stays hidden for cardAppearTime seconds (2.5 by default) while the
			// reveal plays.
			yield return new WaitForSeconds (cardAppearTime);
			
			objectRoot.SetActive(true);
			cardObj.GetComponent<CardObject>().Initialize(data);

			Hashtable scaleHash = new Hashtable();
			scaleHash.Add( "x", 0 );
			scaleHash.Add( "y", 0 );
			scaleHash.Add( "time", 0.5f );
			scaleHash.Add( "easetype" , iTween.EaseType.easeOutBack);
			scaleHash.Add( "islocal" , true);
			// Scales the card root up from zero to its set size over half a second, with a slight
			// overshoot.
			iTween.ScaleFrom( objectRoot, scaleHash );
			ssrFlash.SetActive(true);

			if (callback != null)
			{
				callback();
			}
			// Wired only after the reveal, so OK cannot close the dialog partway through the
			// animation.
			okButton.SetTapEvent(OnCloseButton);
			okButton.Enable = true;

			SetCardData(newFlg);
		}

        private void OnCloseButton( GameObject sender )
		{
			Result = DialogManager.DIALOG_RESULT.OK;
			CloseDialog();
		}

        protected override void CloseDialogComplete()
        {
            base.CloseDialogComplete();

            OnResultReceiver(Result);
        }
    }
}
