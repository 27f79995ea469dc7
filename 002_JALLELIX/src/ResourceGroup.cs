/*
 * Resource groups. Card through Gacha, between the marker comments, are the ones loaded by
 * download.
 */
namespace JALLELIX
{
	public enum ResourceGroup
	{
		Regident = 0,
		Dialog,
		// === ↓Downloadでロードする場合はこの間に追加する↓=== //
		Card,
		Live2D,
		Battle,
		Episode,
		Title,
		Home,
		Profile,
		Tutorial,
		BattlePreparation,
        Gacha,
        // === ↑Downloadでロードする場合はこの間に追加する↑=== //
        Num
	}
}
