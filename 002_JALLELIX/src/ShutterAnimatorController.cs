using UnityEngine;
using System;

namespace JALLELIX
{
	public class ShutterAnimatorController : AnimatorControll
	{
        #region プロパティ
		/// <summary> ピンテーブル交換のアクション </summary>
		public Action OnChangePinTable { get; set; }
        #endregion

		#region MonoBehaviourイベント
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

		/// <summary> サブシステムのDestroy直前 </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Clearing the callback on destroy drops the reference to whatever was subscribed.
			OnChangePinTable = null;
		}
		#endregion
	}
}
