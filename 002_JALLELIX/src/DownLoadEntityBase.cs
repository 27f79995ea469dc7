/*
 * Abstract base for one downloadable item. It holds a file name, version and download kind that
 * are fixed at construction, and leaves starting, completion checks, stopping and error reporting
 * to subclasses; Start takes a reference-type argument chosen by the caller.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public abstract class DownLoadEntityBase 
{
	public enum DownLoadType
	{
		AssetBundle=1,
		FileMajikPro,
	};

	private string mFileName;		//ファイル名.
	private float mVersion;			//バージョン.
	private DownLoadType mType;		//タイプ.

	//ダウンロード開始.
	public abstract void Start<T>(T _proc) where T : class;
	//ダウンロード終了判定.
	public abstract bool IsDone();
	//ダウンロードを停止させる.
	public abstract void Stop();
	//エラーを返す.
	public abstract string Error();

	public DownLoadEntityBase( string _file_name ,float _version , DownLoadType _type )
	{
		mFileName = _file_name;
		mVersion = _version;
		mType = _type;
	}

	public string Name
	{
		get
		{
			return mFileName;
		}
	}
	public float Version
	{
		get
		{
			return mVersion;
		}
	}
	public DownLoadType Type
	{
		get
		{
			return mType;
		}
	}

}
