/*
 * Builds one bullet per party member, keeps one of them active in the sling, and draws the aiming
 * guide line. CreateBullets instantiates a prefab per member's bullet type, adds the matching
 * BulletBase subclass filled from the card, and wraps it in an inactive Bullet_i object stored in
 * bulletList. ChangeBullet activates one wrapper, resets and freezes its bullet and loads its
 * guide line material. While shown, a coroutine rebuilds and scrolls the guide line each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX{
	public class BulletController : BattleBehaviour, IJallelixController {

		[SerializeField]
		LineRenderer guideLineRenderer;
		int LineSplitNum = 20;

		int LineNumMultiplied = 3;

		Vector3 DefaultPos{ get; set; }
		List<GameObject> bulletList;

		BulletBase bulletBase;

		public BulletBase CurrentBullet{
			get{ return this.bulletBase;}
			private set { this.bulletBase = value; }
		}


		public bool GuideLine{
			get{ return this.guideLineRenderer.enabled; }
			set{ this.guideLineRenderer.enabled = value; }
		}

		//ガイドライン表示のより
		private bool IsGuideLine{ get; set; }



		public bool IsShootable {
			get {
				// True when any member has finished reloading (count zero or below), not only the
				// selected one.
				return Context.BattleParty.Members.Any (_p => _p.ReloadCount <= 0);
			}
		}


		protected override void Awake(){
			base.Awake ();
			this.bulletList = new List<GameObject> ();
			this.GuideLine = false;
		}

		protected override void Start () {
			base.Start ();

			//バレット位置設定
			this.gameObject.transform.position = this.Controller<SlingController> ().gameObject.transform.position;
			// Snaps to the sling and remembers that spot; the subscription lets later index
			// changes switch the active bullet through OnBulletIndexChanged.
			DefaultPos = this.gameObject.transform.position;
			Context.OnSelectedIndexChanged += OnBulletIndexChanged;
		}

		//バレット生成開始
		public void CreateBullets(Action _on_complete)
		{
			// The coroutine does all its work before its single yield, so every bullet exists and
			// _on_complete has run by the time this call returns.
			StartCoroutine(StartCreateBullets(_on_complete));
		}

		//バレット生成コルーチン
		IEnumerator StartCreateBullets(Action _on_complete)
		{
			//バレットの数を取得
			for(int i = 0; i < Context.BattleParty.Members.Count; i++)
			{
				GameObject model = GetBulletResource ((BulletType)Context.BattleParty.Members [i].BattleCard.BulletType);
				model.tag = "Bullet";

				GameObject obj = new GameObject("Bullet_" + i);
				obj.layer = 16;
				// The model goes under the new Bullet_i object, which is where SetParam and Shoot
				// look for the BulletViewControll.
				obj.SetParent(model, false);
				model.transform.localPosition = Vector3.zero;

				BulletBase bullet;
				switch((BulletType)Context.BattleParty.Members[i].BattleCard.BulletType)
				{
				case BulletType.Attack:
					bullet = model.AddComponent<AttackBullet>();
					break;
				case BulletType.RapidFire:
					bullet = model.AddComponent<RapidFireBullet>();
					(bullet as RapidFireBullet).ShootNumber = (int)Context.BattleParty.Members[i].BattleCard.BulletParameter1;
					(bullet as RapidFireBullet).ShootInterval = Context.BattleParty.Members[i].BattleCard.BulletParameter2;
					break;
				case BulletType.Burst:
					bullet = model.AddComponent<BurstBullet>();
					(bullet as BurstBullet).BurstType = (BurstType)Context.BattleParty.Members[i].BattleCard.BulletParameter1;
					(bullet as BurstBullet).BurstArea = Context.BattleParty.Members[i].BattleCard.BulletParameter2;
					break;
				case BulletType.Slash:
					bullet = model.AddComponent<SlashBullet>();
					(bullet as SlashBullet).SlashType = (SlashType)Context.BattleParty.Members[i].BattleCard.BulletParameter1;
					(bullet as SlashBullet).ColliderNum = (int)Context.BattleParty.Members[i].BattleCard.BulletParameter2;
					break;
				case BulletType.Laser:
					bullet = model.AddComponent<LaserBullet>();
					(bullet as LaserBullet).Thickness = Context.BattleParty.Members[i].BattleCard.BulletParameter1;
					(bullet as LaserBullet).IlluminateTime = Context.BattleParty.Members[i].BattleCard.BulletParameter2;
					break;
				case BulletType.Bomb:
					bullet = model.AddComponent<BombBullet>();
					(bullet as BombBullet).ExplosionArea = Context.BattleParty.Members[i].BattleCard.BulletParameter1;
					break;
				default:
					// A type with no case is skipped before its wrapper is added to bulletList.
					continue;
				}

				bullet.Weight = Context.BattleParty.Members [i].BattleCard.BulletWeight;
				bullet.ShootPower = Context.BattleParty.Members [i].BattleCard.BulletSpeed;

				bullet.ImpactPower = Context.BattleParty.Members [i].BattleCard.BulletImpact;
				bullet.Size = Context.BattleParty.Members [i].BattleCard.BulletSize;

				// EffectScale is set before Model because the Model setter scales the particle
				// effects with it straight away.
				var viewControll = obj.AddComponent<BulletViewControll> ();
				viewControll.EffectScale = Context.BattleParty.Members [i].BattleCard.BulletSize;
				viewControll.Model = model;


				this.gameObject.SetParent(obj, false);
				obj.gameObject.transform.localPosition = Vector3.zero;
				obj.SetActive(false);
				bulletList.Add(obj);
			}

			Context.CurrentBulletIndex = Context.CurrentBulletIndex;
			ChangeBullet (Context.CurrentBulletIndex);


			_on_complete.Invoke ();
			yield return null;

		}


		/// <summary>
		/// Picks a bundle index by type and instantiates that prefab; Bomb, Laser and Slash have
		/// their own, every other type uses the ball.
		/// </summary>
		GameObject GetBulletResource(BulletType _type){
			int id = -1;
			switch(_type)
			{
			case BulletType.Attack:
				id = (int)BattleLoadingEntity.BULLET_INDEX.BALL;
				break;
			case BulletType.RapidFire:
				id = (int)BattleLoadingEntity.BULLET_INDEX.BALL;
				break;
			case BulletType.Burst:
			default:
				id = (int)BattleLoadingEntity.BULLET_INDEX.BALL;
				break;
			case BulletType.Bomb:
				id = (int)BattleLoadingEntity.BULLET_INDEX.BOMB;
				break;
			case BulletType.Laser:
				id = (int)BattleLoadingEntity.BULLET_INDEX.LASER;
				break;
			case BulletType.Slash:
				id = (int)BattleLoadingEntity.BULLET_INDEX.SLASH;
				break;
			}
			return JallelixUtility.GetInstantiateObject<GameObject> ("bullets@" + Context.LoadEntity.BulletBundleNames[id] + ".prefab");
		}


		//バレット入れ替え
		void ChangeBullet(int _index){
			// An index past the end leaves the current bullet unchanged.
			if (bulletList.Count <= _index) {
				return;
			}

			foreach (var bullet in bulletList) {
				bullet.SetActive (false);
			}
			bulletList [_index].SetActive (true);
			var viewControll = bulletList [_index].GetComponent<BulletViewControll> ();
			// Relocation rescales and recenters the wrapper; ResetParam then reactivates the model
			// at the wrapper's origin and Freeze holds it there.
			viewControll.Relocation ();
			this.CurrentBullet = viewControll.Model.GetComponent<BulletBase> ();
			this.CurrentBullet.ResetParam ();
			this.CurrentBullet.Freeze ();

			// The member's first ball picks the material, so Balls must not be empty or First
			// throws.
			string guideLineResourcepath = string.Format (BattleLoadingEntity.GUIDE_LINE_PREFIX, Context.BattleParty.Members [_index].BattleCard.Balls.First().BallTypeId);
			guideLineRenderer.material = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Material> (guideLineResourcepath);
		}

		//バレット装填
		public bool ReloadBullet(){
			//NEXT LOADING COMPLETED!
			if(Context.BattleParty.Members[Context.CurrentBulletIndex].ReloadCount <= 0)
			{
				this.ChangeBullet( Context.CurrentBulletIndex );
				return true;
			}

			//CHANGE BULLET
			var _list_selectable = Context.BattleParty.Members.Where(_p => _p.ReloadCount <= 0);
			if(_list_selectable.Count() > 0)
			{
				Context.CurrentBulletIndex = _list_selectable.First().Index;
				return true;
			}

			return false;
		}

		///<summary>
		///選択バレット変更イベント
		///</summary>
		void OnBulletIndexChanged(int _index)
		{
			this.ChangeBullet (_index);
		}


		///<summary>
		///スリングドラッグイベント
		///引っ張りベクトル情報を現在のバレット情報に伝える
		///</summary>
		///<param>引っ張り量<param>
		public void DragSlingEvent(Vector3 _world_pull_amount, Vector3 _pull_vec)
		{
			// A zero pull vector sends the bullet back to its wrapper's origin; otherwise it
			// follows the pulled world position.
			if (_pull_vec != Vector3.zero) {
				this.CurrentBullet.gameObject.transform.position = _world_pull_amount;
			} else {
				this.CurrentBullet.ResetParam ();
			}


			//バレットの発射で音声を再生(一回だけ)
			if (this.Controller<ShootControll> ().IsShootable) {
				// IsOnStarted is a latch: the pull sound, warp line and gauge switch on once when
				// shooting becomes possible and off once when it stops, not on every drag frame.
				if (IsOnStarted) {
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (AtomCueList.BGM_SE_VC.SE_BULLET_PULL);
					this.Controller<SlingshotCameraController> ().IsWarpLine = true;//ワープラインの表示
					this.Controller<PowerGaugeControll> ().IsPowerGauge = true;//パワーゲージの表示
					IsOnStarted = false;
				}
			} else {
				if (!IsOnStarted) {
					this.Controller<SlingshotCameraController> ().IsWarpLine = false;//ワープラインの表示
					this.Controller<PowerGaugeControll> ().IsPowerGauge = false;//パワーゲージの表示
					IsOnStarted = true;
				}
			}
		}

		public void PressSlingEvent()
		{
		}

		///<summary>
		///スリングリリースイベント
		///</summary>
		///<param name="_pull_vec">引っ張りベクトル</param>
		public void ReleaseSlingEvent(Vector3 _pull_vec)
		{
		}

		bool IsOnStarted{ get; set; }

		private float guideAnimationFrame = 0;

		public void ShowGuideLine(){
			this.GuideLine = true;

			IsGuideLine = true;
			IsOnStarted = true;
			StartCoroutine (UpdateGuideLine ());
		}
		 
		public void HideGuideLine(){
			this.GuideLine = false;
			IsGuideLine = false;
		}
		IEnumerator UpdateGuideLine(){
			while(IsGuideLine){
				CalcGuideLine();
				yield return null;
			}
		}

		private void CalcGuideLine(){
			var guideLine = new List<Vector3> ();

			Vector3 direction = Vector3.Normalize (this.Controller<ShootControll> ().ShootPower) * this.Controller<StageController>().DistanceBetweenStage;

			for(int i = 0; i < (int)this.Controller<StageController>().DistanceBetweenStage * LineNumMultiplied; i++){
				// Vector3.Lerp clamps its fraction to 0..1, so with a stage distance of 10 the 30
				// points reach the end at i = 20 and the last ten sit on the end point.
				var split = Vector3.Lerp (this.CurrentBullet.gameObject.transform.position, this.CurrentBullet.gameObject.transform.position + direction, (float)i / (float)LineSplitNum);
				guideLine.Add (split);
			}
			guideLineRenderer.SetVertexCount (guideLine.Count);
			for (int i = 0; i < guideLine.Count; i++) {
				guideLineRenderer.SetPosition (i, guideLine [i]);
			}


			// One texture repeat per segment; the offset then scrolls the pattern along the line.
			guideLineRenderer.material.mainTextureScale = new Vector2 (guideLine.Count - 1, 1);
			guideLineRenderer.material.mainTextureOffset = new Vector2 (- guideAnimationFrame, 0);
			guideAnimationFrame += this.Controller<SlingController>().PullRelativeAmount * BattleParameter.GuideLineAnimationeSpeed;

			// Wraps the scroll back into 0..1, which shows the same texture position.
			if(guideAnimationFrame >= 1.0f){
				guideAnimationFrame--;
			}
		}

		public void DeactiveBullet(){
			foreach (var ball in bulletList) {
				ball.SetActive (false);
			}
		}


	}
}
