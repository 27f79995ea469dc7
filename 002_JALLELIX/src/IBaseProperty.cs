using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// Width, Height, Color, Alpha and Depth are settable. The Initial values are read-only, so
    /// callers can compare against them but not change them through this interface.
    /// </summary>
    public interface IBaseProperty
    {
        /// <summary>
		/// 横幅
		/// </summary>
		int Width { get; set; }
		
		/// <summary>
		/// 縦幅
		/// </summary>
		int Height { get; set; }
		
		/// <summary>
		/// カラー
		/// </summary>
		Color Color { get; set; }
		
		/// <summary>
		/// アルファ値
		/// </summary>
		float Alpha { get; set; }
		
		/// <summary>
		/// 深度
		/// </summary>
		int Depth { get; set; }

		/// <summary>
		/// 初期Position
		/// </summary>
        Vector3 InitialPosition { get; }

        /// <summary>
        /// 初期Rotation
        /// </summary>
        Quaternion InitialRotate { get; }

        /// <summary>
        /// 初期Scale
        /// </summary>
        Vector3 InitialScale { get; }

        /// <summary>
        /// 初期Color
        /// </summary>
        Color InitialColor { get; }

        /// <summary>
        /// Sprite情報を読み直す
        /// </summary>
        void Relocate();

        /// <summary>
        /// パラメータ変動時更新メソッド
        /// </summary>
        void UpdateParam();
	}   
}
