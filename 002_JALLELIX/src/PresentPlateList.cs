/*
 * Keeps a fixed pool of PresentReceiptMax plates under the grid. Start creates them from the
 * PresentBar prefab and hides them. Initialize shows the list object, fills the first plates from
 * the given list and hides the rest, so at most PresentReceiptMax presents appear. It then passes
 * the list count to the ScrollListControl on the same object. Repeated Initialize calls reuse the
 * pool rather than instantiating plates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
	/// -------------------------------------------------
	/// <summary>
	/// プレゼントプレートリスト.
	/// </summary>
	public class PresentPlateList : JallelixBehaviour 
	{
		#region variables public
		/* none */
		#endregion

		#region variables protected
		/* none */
		#endregion

		#region variables private
		UIGrid grid;
		List<PresentPlate> presentPlateLsit = new List<PresentPlate>();
		GameObject loadRewardIconObject;
		GameObject loadPresentPlateObject;
		ScrollListControl scrollListControl;
		#endregion

		#region builtin methodvoid
		protected override void Awake()
		{
			base.Awake();
			grid = transform.FindChild("Grid").GetComponent<UIGrid>();
			scrollListControl = GetComponent<ScrollListControl>();
			loadRewardIconObject = Resources.Load<GameObject>("Meta/RewardIcon/RewardIcon");
			loadPresentPlateObject = Resources.Load<GameObject>("present/Prefab/PresentBar");
		}

		protected override void Start()
		{
			base.Start();

			//最大表示数生成
			var parent = grid.transform;
			// The pool is built in Start, so Initialize needs Start to have run first, because it
			// indexes plates up to PresentReceiptMax - 1.
			for(int i=0; i<PresentController.PresentReceiptMax; i++)
			{
				//生成
				var obj = Instantiate(loadPresentPlateObject);
				var plate = obj.GetComponent<PresentPlate>();
				plate.transform.SetParent(parent, false);
				plate.name = "PresentPlate" + i.ToString();

				//非表示に
				plate.gameObject.SetActive(false);
				presentPlateLsit.Add(plate);
			}

			// Repositioned once after every plate is parented, so the grid lays them out.
			grid.Reposition();
		}
		#endregion

		#region public
		/// -------------------------------------------------
		/// <summary>
		/// パーツの初期化.
		/// </summary>
		public void Initialize(List<JALLELIX.Api.Response.UserPresent> list) 
		{
			gameObject.SetActive(true);

			//アクティブの数だけ置く。
			for(int i=0; i<PresentController.PresentReceiptMax; i++)
			{
				// For example, 3 presents fill plates 0 to 2 and hide plates 3 to 99.
				if(list.Count > i)
				{
					presentPlateLsit[i].Initialize(list[i], loadRewardIconObject);
				}
				else
				{
					presentPlateLsit[i].gameObject.SetActive(false);
				}
			}

			// Run after the plates are set, with the scroll view on this object and the list
			// count.
			scrollListControl.Initialize(GetComponent<UIScrollView>(), list.Count);
		}
		#endregion

		#region private
		/* none */
		#endregion
	}
}
