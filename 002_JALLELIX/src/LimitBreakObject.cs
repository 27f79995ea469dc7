/*
 * Shows limit-break slots. Icons up to limitBreakMax are visible. The first limitBreakCount use
 * the on sprite, the next limitBreakNum the get sprite, and the rest the off sprite.
 */
using System.Collections.Generic;

namespace JALLELIX
{
	/// <summary>
	/// 限界突破オブジェクト
	/// </summary>
	public sealed class LimitBreakObject : JallelixBehaviour
	{
		/* プロパティ */
		/// <summary>
		/// 限界突破アイコンのリスト
		/// </summary>
		[UnityEngine.SerializeField]
		private List<UISprite> limitBreakIconList;
		
		/* メソッド */
		/// <summary>
		/// 限界突破数を設定する
		/// </summary>
		public void SetLimitBreak(int limitBreakMax, int limitBreakCount, int limitBreakNum = 0)
		{
			for (int i = 0; i < limitBreakIconList.Count; ++i)
			{
				if (limitBreakMax > i)
				{
					limitBreakIconList[i].gameObject.SetActive(true);
				}
				else
				{
					limitBreakIconList[i].gameObject.SetActive(false);
				}

				if( i < limitBreakCount )
				{
					limitBreakIconList[i].spriteName = "com_LimitBreak_on";
				}
				else
				{
					limitBreakIconList[i].spriteName = "com_LimitBreak_off";
					// For example, max 5, count 2 and num 1 gives icons 0–1 on, icon 2 get, and
					// icons 3–4 off; any icon from index 5 up is hidden.
					if( i < limitBreakCount+limitBreakNum )
					{
						limitBreakIconList[i].spriteName = "com_LimitBreak_get";
					}
				}
			}
		}
	}
}
