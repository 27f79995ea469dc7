/*
 * Sets up a character stand image from a card. It has a main sprite, an optional shadow copy and
 * an optional tinted second copy, each loaded from the same card data and sized from serialized
 * values. The shadow and the second copy slide horizontally from local x 0 to their configured
 * positions over slideTime. The shadow's material color is set through ShadowCallback when the
 * sprite renders.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class CharacterStandImage : JallelixBehaviour
	{
		[SerializeField][Header("キャラ画像1オブジェクト")]
		private GameObject chara1Obj = null;
		[SerializeField][Header("影オブジェクト")]
		private GameObject shadowObj = null;
		[Header("キャラ画像2オブジェクト")][SerializeField]
		private GameObject chara2Obj = null;

		[Header("キャラ絵1サイズ")][SerializeField]
		private Vector2 chara1Size = new Vector2 (704f, 704f);
		[Header("影サイズ")][SerializeField]
		private Vector2 shadowSize = new Vector2 (704f, 704f);
		[Header("キャラ絵2サイズ")][SerializeField]
		private Vector2 chara2Size = new Vector2 (1408f, 1408f);

		[SerializeField][Header("キャラ影描画フラグ")]
		private bool shadowDispFlg = true;
		[Header("キャラ絵2描画フラグ")][SerializeField]
		private bool chara2DispFlg = true;

		[Header("影カラー")][SerializeField]
		private Color shadowColor = new Color(1f, 0f, 1f, 1f);
		[SerializeField][Header("キャラ絵2カラー")]
		private Color chara2Color = new Color(0.25f, 0.25f, 0.25f, 1f);

		[SerializeField][Header("影の位置")]
		private Vector3 shadowPos = new Vector3(20f, 0f, 0f);
		[SerializeField][Header("キャラ絵2の位置")]
		private Vector3 chara2Pos = new Vector3(160f, -80f, 0f);

		[SerializeField][Header("スライド時間")]
		private float slideTime = 30f;


		// Update is called once per frame
		protected override void Update () {
		}

		/// <summary>
		/// shadowFlg and dualFlg replace the serialized display flags; a layer that is turned off
		/// is deactivated instead of loaded.
		/// </summary>
		public void Initialize(Data.Card data, bool shadowFlg = true, bool dualFlg = false) {
			this.gameObject.SetActive (true);

			chara1Obj.GetComponent<CardObject>().Initialize(data);

			var chara1Sprite = chara1Obj.GetComponent<UI2DSprite> ();
			// The serialized sizes are cast to int because the sprite's width and height are whole
			// pixels, e.g. 704 by 704.
			chara1Sprite.width = (int)chara1Size.x;
			chara1Sprite.height = (int)chara1Size.y;

			shadowDispFlg = shadowFlg;
			if (shadowDispFlg) {

				shadowObj.GetComponent<CardObject>().Initialize(data);

				var shadowSprite = shadowObj.GetComponent<UI2DSprite> ();
				shadowSprite.width = (int)shadowSize.x;
				shadowSprite.height = (int)shadowSize.y;

				shadowObj.transform.localPosition = shadowPos;

				// Registers ShadowCallback so shadowColor is applied to the material the sprite
				// renders with.
				shadowSprite.onRender += ShadowCallback;

				Hashtable ht = new Hashtable ();
				// MoveFrom with x 0 starts the shadow at local x 0 and moves it linearly to
				// shadowPos, e.g. from 0 to 20 over 30 s.
				ht.Add ("x", 0);
				ht.Add ("time", slideTime);
				ht.Add ("easetype", iTween.EaseType.linear);
				ht.Add ("islocal", true);
				iTween.MoveFrom (shadowObj, ht);

			}
			else
			{
				shadowObj.SetActive(false);
			}

			chara2DispFlg = dualFlg;
			if (chara2DispFlg) {

				chara2Obj.GetComponent<CardObject>().Initialize(data);

				var chara2Sprite = chara2Obj.GetComponent<UI2DSprite> ();
				chara2Sprite.width = (int)chara2Size.x;
				chara2Sprite.height = (int)chara2Size.y;
				// A 0.25 gray tint darkens the second copy behind the main image.
				chara2Sprite.color = chara2Color;

				chara2Obj.transform.localPosition = chara2Pos;

				Hashtable ht = new Hashtable ();
				// Starts at x 0 and eases out to chara2Pos, e.g. x 160, so most of the movement
				// happens early in the 30 s.
				ht.Add ("x", 0);
				ht.Add ("time", slideTime);
				ht.Add ("easetype", iTween.EaseType.easeOutExpo);
				ht.Add ("islocal", true);
				iTween.MoveFrom (chara2Obj, ht);

			}
			else
			{
				chara2Obj.SetActive(false);
			}
		}

		public void ShadowCallback(Material mat)
		{
			// Sets the _MainColor shader property, so this relies on the shadow's shader exposing
			// that property.
			mat.SetColor ("_MainColor", this.shadowColor);
		}
	}
}
