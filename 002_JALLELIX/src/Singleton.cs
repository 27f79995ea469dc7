using UnityEngine;

/// <summary>
/// シングルトンクラス
/// スレッドセーフ化仕様
/// </summary>
public abstract class Singleton<T> where T : class, new()
{
	// コンストラクタ
	protected Singleton(){}

	/// <summary>
	/// volatile keeps threads that skip the lock from reading a stale null.
	/// </summary>
	private static volatile T			mInstance	= null;
	private static object				mSyncObj	= new object();

	/// <summary>
	/// 実体を返す
	/// </summary>
	public static T Instance
	{
		get
		{
			// nullならロックかけてインスタンス化する
			if( mInstance == null )
			{
				// Double-checked: the check is repeated inside the lock so two threads cannot both
				// create an instance.
				lock ( mSyncObj )
				{
					// シングルトンチェック
					if( mInstance == null )
					{
						// 実体化
						mInstance = new T();
					}
				}
			}
			// シングルトンが実体化していたら、そのままインスタンスを返す
			return mInstance;
		}
	}
}
