using JALLELIX;
using UnityEngine;


namespace JALLELIX
{
	/// <summary>
	/// カードを着せ替えるときに、もといたスロットに表示される
	/// 空のカードボタンのコントローラ
	/// </summary>
	public class BlankSmallCard : JallelixBehaviour 
	{
		UILabel nameLabel;
		
		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// The path is fixed, so the prefab must contain "FinishedIcon/NameLabel".
			nameLabel = transform.FindChild( "FinishedIcon/NameLabel" ).GetComponent<UILabel>();
		}

		/// <summary>
		/// 名前をセットする
		/// </summary>
		public void SetName( string name )
		{
			nameLabel.text = name;
		}
	}
}
