using UnityEngine;
using System;
using JALLELIX;

/// <summary>
/// シングルトンMonoBehaviour
/// </summary>
public abstract class SingletonMonoBehaviour<T> : JallelixBehaviour where T : JallelixBehaviour
{
	/// <summary>
	/// Static per closed generic type, so each T caches its own instance.
	/// </summary>
	static	private		T		m_instance;		// インスタンス

	static SingletonMonoBehaviour(){ m_instance = null; }

	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	static public	T		Instance
	{
		get
		{
			// インスタンスが無ければ検索
			if( m_instance == null )
			{
				// インスタンスが紐付けられているクラスを検索
				T[]		instanceList	= (T[])FindObjectsOfType(typeof(T));

				// シーン内に一つのみの場合でOK
				if( instanceList.Length > 0 )
				{
					// If several exist, which one FindObjectsOfType returns first is not defined.
					m_instance	= instanceList[0];
				}
				else
				{
					// インスタンスが検出できず
					return null;
				}

				// それでもなかったらErrorを表示
				if( m_instance == null )
				{
					Debug.LogError( typeof(T) + " Error Not Instance" );
				}
			}

			// インスタンスを返す
			return m_instance;
		}
	}

	/// <summary>
	/// Awakeでのシングルトンチェック
	/// 既に子クラスのインスタンスが生成されているようならば削除
	/// </summary>
	protected	bool		InstanceCheckOnAwake()
	{
		// 重複チェック
		if( SingletonMonoBehaviour<T>.Instance == this )
		{
			// Destroy(this) removes only this component; the GameObject stays.
			return true;
		}

		// 不要になったので削除
		Destroy( this );
		// Destroy takes effect later, so on false the caller should skip the rest of its Awake.
		return false;
	}

	/// <summary>
	/// Awakeでのシングルトンオブジェクトチェック
	/// 既に子クラスのインスタンスが生成されているようならば、対象のオブジェを削除
	/// </summary>
	/// <param name="obj">Object.</param>
	protected	bool		InstanceObjectOnAwake( GameObject obj )
	{
		// 重複チェック
		if( SingletonMonoBehaviour<T>.Instance == this )
		{
			// シーン遷移で破棄されないようにセットする
			DontDestroyOnLoad( obj );

			// Only the surviving instance's object is kept across scene loads.
			return true;
		}

		// 不要になったので削除
		Destroy( obj );
		return false;
	}

	/// <summary>
	/// インスタンス削除用
	/// </summary>
	void OnApplicationQuit()
	{
		// Drops the cached reference on quit so a later access searches the scene again.
		SingletonMonoBehaviour<T>.m_instance = null;
	}

	//========== ヘルパ関数 ==========
	/// <summary>
	/// 自身のGameObjectを返す
	/// </summary>
	/// <returns>The game object.</returns>
	public GameObject GetGameObject()
	{
		return this.gameObject;
	}
}
