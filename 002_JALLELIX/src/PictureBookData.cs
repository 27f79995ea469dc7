/// -------------------------------------------------
/// <summary>
/// 公開中の図鑑データ.
/// </summary>
namespace JALLELIX
{
	/// <summary>
	/// Pairs one picture-book card with whether the user unlocked it; the parameterless constructor
	/// starts locked with no card.
	/// </summary>
	public class PictureBookData
	{
		//公開済みかどうか
		public bool IsPublic{ get; set; }
		//公開してるカードのデータ
		public Data.Card CardData{ get; set; }

		public PictureBookData()
		{
			IsPublic = false;
			CardData = null;
		}

		public PictureBookData(bool isPublic, Data.Card card)
		{
			IsPublic = isPublic;
			CardData = card;
		}
	}
}
