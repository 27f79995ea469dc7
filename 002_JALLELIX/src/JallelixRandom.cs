using System;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 乱数に関するクラス
	/// </summary>
	public class JallelixRandom
	{
		/// <summary>
		/// One shared instance; all calls go through Unity's global random state, so seeding it
		/// affects them all.
		/// </summary>
		static JallelixRandom instance = new JallelixRandom();
		public static JallelixRandom Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// 0～たくさん
		/// </summary>
		/// <returns></returns>
		public int Next() { return Next(0, int.MaxValue);}
		
		/// <summary>
		/// 0～最大数
		/// </summary>
		/// <param name="max">最大数</param>
		/// <returns></returns>
		public int Next(int max) { return Next(0, max);}
		
		/// <summary>
		/// 最小数～最大数
		/// </summary>
		/// <param name="max">最大数</param>
		/// <returns></returns>
		public int Next(int min, int max) { return UnityEngine.Random.Range(min, max);}

		/// <summary>
		/// float1.0までの値
		/// </summary>
		/// <returns></returns>
		public float NextFloat() { return UnityEngine.Random.value;}

		/// <summary>
		/// float最大最小
		/// </summary>
		/// <returns></returns>
		public float Next(float min, float max) { return UnityEngine.Random.Range(min, max);}

	}

}
