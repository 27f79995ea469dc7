/*
 * Groups a bullet model's particle effects into waiting and shooting sets and scales this wrapper
 * to the bullet size. Assigning Model rebuilds both sets from the model's children, shows only the
 * waiting ones and scales their particles by EffectScale, which must already be set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	public class BulletViewControll : BattleBehaviour
	{

		[SerializeField]
		[Header("確認用")]
		List<GameObject> waitEffectList;
		[SerializeField]
		List<GameObject> shootEffectList;
		private readonly string WAIT_EFFECT_NAME = "WaitEffect_";
		private readonly string SHOOT_EFFECT_NAME = "ShootEffect_";

		public bool IsShowWaitEffect
		{
			set 
			{
				foreach (var item in waitEffectList) {
					item.SetActive (value);
				}
			}
		}
		public bool IsShowShootEffect
		{
			set 
			{
				foreach (var item in shootEffectList) {
					item.SetActive (value);
				}
			}
		}


		GameObject model;
		public GameObject Model{
			get{ return model; }
			set
			{
				model = value;
				GetEffect ();
				SetEffectScale ();
			}
		}

		public float EffectScale{ get; set; }


		public void Relocation()
		{
			var bullet = Model.GetComponent<BulletBase> ();

			Rescale (bullet);
			transform.localEulerAngles = Vector3.zero;
			transform.localPosition = Vector3.zero;
		}


		public void Rescale(BulletBase _bullet)
		{

			// Zero or negative size falls back to unit scale; a size of 1.5 gives (1.5, 1.5, 1.5).
			if (_bullet.Size > 0) {
				transform.localScale = new Vector3 (_bullet.Size, _bullet.Size, _bullet.Size);
			} else {
				transform.localScale = Vector3.one;
			}
		}

		void GetEffect()
		{
			waitEffectList = new List<GameObject> ();
			shootEffectList = new List<GameObject> ();

			int childNum = model.transform.childCount;
			for (int i = 0; i < childNum; i++) {
				// Matches the prefix anywhere in a direct child's name; a name containing both
				// counts as waiting only.
				if (model.transform.GetChild (i).name.IndexOf (WAIT_EFFECT_NAME) >= 0) {
					waitEffectList.Add (model.transform.GetChild (i).gameObject);
				} else if(model.transform.GetChild (i).name.IndexOf (SHOOT_EFFECT_NAME) >= 0){
					shootEffectList.Add (model.transform.GetChild (i).gameObject);
				}
			}

			this.IsShowWaitEffect = true;
			this.IsShowShootEffect = false;
		}

		void SetEffectScale()
		{
			foreach (var item in waitEffectList) {
				var particle = item.GetComponent<ParticleSystem> ();
				// Multiplies the current start size, so every effect child needs a ParticleSystem
				// and each Model assignment scales again.
				particle.startSize *= EffectScale;
			}
			foreach (var item in shootEffectList) {
				var particle = item.GetComponent<ParticleSystem> ();
				particle.startSize *= EffectScale;
			}
		}
	}
}
