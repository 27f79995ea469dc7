using UnityEngine;

namespace JALLELIX.Data
{
    /// <summary>
    /// Looks up its spec and effect in the master tables on every access, so ID must be a key in
    /// SealedBuffTable. The default ID is 1.
    /// </summary>
    public class SealedBuff
    {
		public SealedBuff() {
			ID = 1;
		}
		public SealedBuff(int id) {
			ID = id;
		}

        public int ID
        {
            get; protected set;
        }

		/// <summary>
		/// rppړF"㏸ڕW vx"
		/// </summary>
		/// <value>The full form.</value>
		public string Name
		{
			get { return sealed_buff_spec.name; }
		}

		/// <value>The description.</value>
		public string Description
		{
			get {
				// Replacement runs P1 to P6 in order. A placeholder such as P10 would be partly
				// replaced by P1.
				var ret = Effect.description;
				ret = ret.Replace("P1", GetValueText(sealed_buff_spec.p1));
				ret = ret.Replace("P2", GetValueText(sealed_buff_spec.p2));
				ret = ret.Replace("P3", GetValueText(sealed_buff_spec.p3));
				ret = ret.Replace("P4", GetValueText(sealed_buff_spec.p4));
				ret = ret.Replace("P5", GetValueText(sealed_buff_spec.p5));
				ret = ret.Replace("P6", GetValueText(sealed_buff_spec.p6));
				return ret;
			}
		}

		/// <summary>
		/// RG_[_~[Th~TuGgîɗpj
		/// </summary>
		/// <value><c>true</c> if this instance is nothing buff; otherwise, <c>false</c>.</value>
        public bool IsNothingBuff
        {
			// True when the effect id is 1.
			get { return Effect.buff_effect_id == 1; }
		}

		/// <summary>
		/// ̌ʂpł
		/// </summary>
		/// <value>The enable count.</value>
		public int EnableCount
		{
			get { return sealed_buff_spec.enable_count; }
		}

		/// <summary>
		/// p̃RfbNX
		/// </summary>
		/// <value>The sealed buff_spec.</value>
		protected SealedBuffMaster sealed_buff_spec {
			get { return Master.Instance.SealedBuffTable[ID]; }
		}

		/// <summary>
		/// ̌ʂ̃RfbNX𖼑O[NɒĂ郀CAEg
		/// </summary>
		/// <value>The effect.</value>
		public SealedBuffEffectMaster Effect {
			get { return Master.Instance.SealedBuffEffectTable[sealed_buff_spec.buff_effect_id]; }
		}

		/// <summary>
		/// 1
		/// </summary>
		/// <value>The param1.</value>
		public int Param1
		{
			get { return sealed_buff_spec.p1; }
		}
		
		/// <summary>
		/// 2
		/// </summary>
		/// <value>The param2.</value>
		public int Param2
		{
			get { return sealed_buff_spec.p2; }
		}
		/// <summary>
		/// 3
		/// </summary>
		/// <value>The param3.</value>
		public int Param3
		{
			get { return sealed_buff_spec.p3; }
		}
		/// <summary>
		/// 4
		/// </summary>
		/// <value>The param4.</value>
		public int Param4
		{
			get { return sealed_buff_spec.p4; }
		}
		/// <summary>
		/// 5
		/// </summary>
		/// <value>The param5.</value>
		public int Param5
		{
			get { return sealed_buff_spec.p5; }
		}
		/// <summary>
		/// 6
		/// </summary>
		/// <value>The param6.</value>
		public int Param6
		{
			get { return sealed_buff_spec.p6; }
		}

		/// <summary>
		/// l{Xli}nlŕ̎́AintƂ炪Ԃ̂Ń|Őiɕ
		/// </summary>
		/// <returns>The value text.</returns>
		/// <param name="value">Value.</param>
		private string GetValueText(int value) {
			// Stored values are in hundredths. For example, 150 shows as "1.5". ToString uses the
			// current culture, so the decimal mark can vary.
			return (value / 100f).ToString();
		}
    }
}
