/*
 * Shows one icon for each evolution step past the first. A step of 1 or less hides the whole
 * object; otherwise the first evolutionStep-1 icons are shown and the rest hidden. For example,
 * step 3 with four icons shows icons 0 and 1.
 */
using System.Collections.Generic;


namespace JALLELIX
{
	/// <summary>
	/// 進化オブジェクト
	/// </summary>
	public sealed class EvolutionObject : JallelixBehaviour
	{
		/* プロパティ */
		/// <summary>
		/// 覚醒アイコンのリスト
		/// </summary>
		[UnityEngine.SerializeField]
		private List<UnityEngine.GameObject> evolutionIconList;
		
		/* メソッド */
		/// <summary>
		/// 進化状態を設定する
		/// </summary>
		public void SetEvolutionStep(int evolutionStep)
		{
			if (evolutionStep > 1)
			{
				gameObject.SetActive(true);

				for (int i = 0; i < evolutionIconList.Count; ++i)
				{
					if (evolutionStep-1 > i)
					{
						evolutionIconList[i].gameObject.SetActive(true);
					}
					else
					{
						evolutionIconList[i].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
