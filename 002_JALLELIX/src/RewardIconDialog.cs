using UnityEngine;
using System;
using System.Collections.Generic;
using JALLELIX.Data;

namespace JALLELIX
{
	public class RewardIconDialog : CommonDialogBase
	{
		[SerializeField]
		private GameObject rewardIconPrefab;
		[SerializeField]
		private GameObject rewardIconGrid;
		[SerializeField]
		private GameObject iconObj;
		[SerializeField]
		private UILabel headerLabel;
		[SerializeField]
		private UILabel bodyLabel;

		#region UNITY_FUNC

		protected override void Awake()
		{
			base.Awake();
			// Starts collapsed on X and Y so the open animation can scale it up; Z stays 1 so the
			// panel isn't flattened on depth.
			gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

			buttonList = new List<GameObject>();
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
		}

		#endregion

		/// <summary>
		/// ダイアログを開く時のセッティング関数
		/// </summary>
		/// <param name="_receiver">inボタンをタップした際の関数リストのポインタ</param>
		public override void OpenDialog( Action<DialogManager.DIALOG_RESULT> _receiver)
		{
			headerLabel.text = Header;
			bodyLabel.text = Body;

			base.OpenDialog(_receiver);
		}

		/// <summary>
		/// Builds one reward icon under the grid and overwrites the header and body, so call it
		/// after OpenDialog (AddDialog opens it), which sets both labels from Header and Body.
		/// </summary>
		public void SetRewardIcon( RewardBase reward, string title, string bodyFormat)
		{
			iconObj = Instantiate(rewardIconPrefab);
			iconObj.transform.parent = rewardIconGrid.transform;
			iconObj.transform.localPosition = Vector3.zero;
			iconObj.transform.localScale = Vector3.one;
			iconObj.GetComponent<RewardIcon>().Initialize(reward, true);
			iconObj.GetComponent<RewardIcon>().SetParentDepth(102);
			headerLabel.text = title;
			// bodyFormat takes {0} as the item name and {1} as the amount, e.g. "{0} x{1}" gives
			// the name followed by "x3" for an amount of 3.
			bodyLabel.text = string.Format(bodyFormat,iconObj.GetComponent<RewardIcon>().ItemName, reward.amount );
		}

		protected override void OnTapButton( DialogManager.DIALOG_RESULT sender)
		{
			base.OnTapButton(sender);
			OnResultReceiver(sender);
		}
	}
}
