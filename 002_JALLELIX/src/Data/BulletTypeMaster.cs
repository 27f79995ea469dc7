namespace JALLELIX.Data
{
	/// <summary>
	/// One bullet type row, keyed by ball_type_id (the BulletType value a BulletMaster row names).
	/// </summary>
	public class BulletTypeMaster
	{
		public int ball_type_id { get; set; }
		public string name { get; set; }
	}
}
