namespace CriMana {
	/// <summary>
	/// 透過タイプ。
	/// </summary>
	public enum AlphaType {
        /// <summary>
        /// RGB合成
        /// </summary>
		CompoOpaq = 0,
		/// <summary>
        /// RGBA合成（フルアルファ）
		/// </summary>
		CompoAlphaFull  = 1,
		/// <summary>
        /// RGBA合成（２値アルファ）
		/// </summary>
		CompoAlpha3Step = 2,
		/// <summary>
        /// RGBA合成（３２ビット）
		/// </summary>
        CompoAlpha32Bit = 3,
	};
	
	/// <summary>
	/// オーディオ情報。
	/// </summary>
    public struct AudioInfo {
        /// <summary>
        /// サンプリングレート。
        /// </summary>
		public uint samplingRate;
        /// <summary>
        /// 音声チャンネル数。
        /// </summary>
		public uint numChannels;
        /// <summary>
        /// トータルのサンプル数。
        /// </summary>
		public uint totalSamples;
	};

	/// <summary>
	/// イベントポイント。
	/// </summary>
	public struct EventPoint {
		/// <summary>
		/// Fields keep C#'s default sequential layout and hold native addresses, so reordering or
		/// retyping any field changes the struct's layout.
		/// </summary>
		public System.IntPtr	cueName;
		/// <summary>
		/// cueName is only an address; read the name using this size together with it.
		/// </summary>
		public uint	 cueNameSize;
		public ulong time;
		public ulong tunit;
		public int type;

		/// <summary>
		/// ParamString Addr：Only when type=2
		/// </summary>
		public System.IntPtr paramString;
		/// <summary>
		/// ParamString Size
		/// </summary>
		public uint paramStringSize;
		public uint cntCallback;
	};

	/// <summary>
	/// コーデックタイプ。
	/// </summary>
	public enum CodecType {
		/// <summary>
		/// 不明
		/// </summary>
		Unknown					= 0,
		/// <summary>
		/// ソフデックプライム
		/// </summary>
		SofdecPrime				= 1,
		/// <summary>
		/// H.264（PC専用）
		/// </summary>
		H264					= 5,
	};
}
