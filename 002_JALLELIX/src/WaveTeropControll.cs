using UnityEngine;

namespace JALLELIX
{
    /// <summary> ウェーブテロップの管理 </summary>
	public class WaveTeropControll : AnimatorControll
	{
		#region SerializeField
		[SerializeField]
		UILabel waveCount;
		#endregion

		/// <summary> サブシステムのアクティブ化直後 </summary>
		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary> サブシステムが リソースの展開に必要とする最初のフレーム </summary>
		protected override void Start()
		{
			base.Start();
		}

		/// <summary> 1フレーム毎の呼び出し </summary>
		protected override void Update()
		{
			base.Update();
		}

        /// <summary> 再生 </summary>
		public override void Play()
		{
			base.Play();
			// Shows current over max, e.g. "2/5", read at the moment it plays.
			waveCount.text = SingletonMonoBehaviour<BattleManager>.Instance.Context.WaveCount +"/"+ SingletonMonoBehaviour<BattleManager>.Instance.Context.MaxWaveNum;
		}
	}
}
