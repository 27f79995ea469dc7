/*
 * Copies each message Unity passes to Application.logMessageReceived into a UTF-8 text file in the
 * temporary cache folder, and can upload recent log text as a form post. Start opens the current
 * file with one FileStream that backs both a reader and a writer, then hooks the log callback.
 * Once the file passes SIZE_LIMIT, the callback moves the older part into the old file and starts
 * a fresh current file holding only the newest half. Sending and trimming both close and reopen
 * all three fields together through StreamClose, so code using them assumes they always refer to
 * the same open file.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using UnityEngine;
using JALLELIX;

//----------------------------------------------.
//  デバックログ出力.
//----------------------------------------------.
public class DebugLogWriter : MonoBehaviour
{
	//------------------------------------------.
	//  定数宣言.
	//------------------------------------------.
	private const string url = "http://logs.example/as/api/v1/message.format";
	private const string roomID = "ROOM_ID_PLACEHOLDER";
	private const string key = "API_KEY_PLACEHOLDER";
	private const string MARK_LINE = "-------------------------------------------------------------------------------------------";
	private const int SIZE_LIMIT = 1024*50;
	private const int TRANS_LIMIT = 1024*50;
	private const string fileName = "/DebugLog.txt";
	private const string oldFileName = "/DebugLogOld.txt";
	
	//------------------------------------------.
	//  変数宣言.
	//------------------------------------------.
	private FileStream fileStream;
	private StreamReader fileReader;
	private StreamWriter fileWriter;
	
	//------------------------------------------.
	//  初期化・終了処理.
	//------------------------------------------.
	//初期化.
	void Start()
	{
		//古い方のログファイルを用意する.
		fileStream = new FileStream(Application.temporaryCachePath + oldFileName,FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.ReadWrite,SIZE_LIMIT);
		// Opening and closing with OpenOrCreate only makes sure the old file exists, so the later
		// File.Move of it and the reopen during sending find a file.
		fileStream.Close();
		fileStream.Dispose();
		
		//ファイル生成.
		fileStream = new FileStream(Application.temporaryCachePath + fileName, FileMode.OpenOrCreate ,FileAccess.ReadWrite,FileShare.ReadWrite,SIZE_LIMIT);
		var enc = Encoding.GetEncoding("utf-8");
		fileReader = new StreamReader(fileStream,enc);
		// Reader and writer share fileStream, so every Seek below moves the position for both of
		// them.
		fileWriter = new StreamWriter(fileStream,enc);
		
		//ログコールバックする.
		Application.logMessageReceived += DebugLogCallHandler;
	}
	
	//コールバック.
	private void DebugLogCallHandler(string condition, string stackTrace, LogType type)
	{
		//ファイルに出力する.
		string time = DateTime.Now.ToString("yyyy/MM/dd-HH:mm:ss.fff");
		fileWriter.WriteLine(time);
		fileWriter.WriteLine(condition);
		fileWriter.WriteLine(stackTrace);
		fileWriter.WriteLine();
		// Assert messages are flushed at once; other entries stay buffered in the writer until it
		// fills or something flushes it.
		if(type == LogType.Assert)
		{
			fileWriter.Flush();
		}
		
		//容量調整.
		if(fileStream.Length > SIZE_LIMIT)
		{
			// Flushing first makes fileStream.Length and the read below include the lines just
			// written.
			fileWriter.Flush();
			// Example: at 51300 bytes the stream seeks to 51300 - 25600 = 25700, tmp gets the
			// newest 25600 bytes, and SetLength cuts the file back to its first 25700 bytes.
			fileStream.Seek((SIZE_LIMIT/2)*-1,SeekOrigin.End);
			string tmp = fileReader.ReadToEnd();
			fileStream.SetLength(fileStream.Length - (SIZE_LIMIT/2));
			StreamClose();

			// File.Move fails when the destination exists, so the two files are swapped through
			// temp.txt: the trimmed older part becomes the old file, and the former old file takes
			// the current name.
			File.Move(Application.temporaryCachePath + fileName, Application.temporaryCachePath + "/temp.txt");
			File.Move(Application.temporaryCachePath + oldFileName, Application.temporaryCachePath + fileName);
			File.Move(Application.temporaryCachePath + "/temp.txt", Application.temporaryCachePath + oldFileName);
			
			// FileMode.Create empties the file that was just moved to the current name, so the new
			// current file holds only the kept newest half.
			fileStream = new FileStream(Application.temporaryCachePath + fileName, FileMode.Create ,FileAccess.ReadWrite,FileShare.ReadWrite,SIZE_LIMIT);
			var enc = Encoding.GetEncoding("utf-8");
			fileReader = new StreamReader(fileStream,enc);
			fileWriter = new StreamWriter(fileStream,enc);
			fileWriter.WriteLine(tmp);
		}
	}
	
	//アプリが閉じるとき.
	void OnApplicationQuit()
	{
		// The separator line marks the end of this run's entries before everything is closed.
		fileWriter.WriteLine(MARK_LINE);
		
		StreamClose();
	}
	
	//------------------------------------------.
	//  デバックログ送信処理.
	//------------------------------------------.
	//送信開始.
	public void DebugLogTrans()
	{
		StartCoroutine(debugLogTrans());
	}

	/// <summary>
	/// Builds a header, then adds up to TRANS_LIMIT bytes of log, taking the oldest part from the
	/// old file when the current one is small. For example, with a 20000-byte current file and a
	/// 40000-byte old file, the old file is read from 40000 - 31200 = 8800 onward, so about 51200
	/// bytes are sent.
	/// </summary>
	private IEnumerator debugLogTrans()
	{
		//送信データ作成.
		WWWForm form = new WWWForm();
		string log = null;
		// Flushes the writer and its stream so lines buffered in the writer are in the file.
		fileWriter.Flush();
		
		//ログにヘッダー情報追加.
		log += "ユーザー情報\n";
		log += "サポートID：" + JALLELIX.GameManager.Instance.SupportID + "\n";
		log += "リビジョン：" + JALLELIX.GameManager.Instance.Revision + "\n";
		log += "サーバー：" + JALLELIX.GameManager.Instance.JallelixHost.CurrentHost + "\n";
		log += "\n";
		log +=MARK_LINE;
		log += "\n";

		//送信サイズが溢れないようにする.
		if(fileStream.Length < TRANS_LIMIT)
		{
			//現在のログとそのサイズを取得.
			fileStream.Flush();
			fileStream.Seek(0,SeekOrigin.Begin);
			string tmp = fileReader.ReadToEnd();
			long newSize = fileStream.Length;
			
			//閉じて開き直す.
			StreamClose();
			var enc = Encoding.GetEncoding("utf-8");
			fileStream = new FileStream(Application.temporaryCachePath + oldFileName,FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.ReadWrite,SIZE_LIMIT);
			fileReader = new StreamReader(fileStream,enc);
			fileWriter = new StreamWriter(fileStream,enc);
			
			//古い方から残りを取得する.
			fileStream.Seek(Math.Max(0, fileStream.Length - (TRANS_LIMIT - newSize)),SeekOrigin.Begin);
			log += fileReader.ReadToEnd();
			log += tmp;
			
			//もう一回閉じて開き直す.
			StreamClose();

			// Reopens the current file for appending, because the stream was closed to read the
			// old file.
			fileStream = new FileStream(Application.temporaryCachePath + fileName,FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.ReadWrite,SIZE_LIMIT);
			fileReader = new StreamReader(fileStream,enc);
			fileWriter = new StreamWriter(fileStream,enc);
			fileStream.Seek(0,SeekOrigin.End);
		}
		else
		{
			//最新の分のログを取得する.
			fileStream.Seek((TRANS_LIMIT/1)*-1,SeekOrigin.End);
			log += fileReader.ReadToEnd();
		}

		log +=MARK_LINE;
		
		//パスパラメータ追加.
		form.AddField("room_id", roomID);
		form.AddField("message", log);
		form.AddField("api_key", key);
	
		//送信開始.
		WWW upload = new WWW(url,form);
		yield return upload;
		
		// An empty error string counts as success; either way the result only goes back into the
		// log.
		if(string.IsNullOrEmpty(upload.error))
		{
			Debug.Log("デバックログ送信成功");
			Debug.Log(upload.text);
		}
		else
		{
			Debug.Log(upload.error);
		}
	}

	/// <summary>
	/// The writer is closed first so its buffered text reaches the file before the shared stream is
	/// closed.
	/// </summary>
	private void StreamClose()
	{
		fileWriter.Close();
		fileWriter.Dispose();
		fileReader.Close();
		fileReader.Dispose();
		fileStream.Close();
		fileStream.Dispose();
	}
	
	//------------------------------------------.
	//  デバックログ関連ダイアログ.
	//------------------------------------------.
	public IEnumerator SendLog(Action onEnd)
	{
		// Polls once per frame until the yes/no dialog finishes, and starts sending only on YES.
		// onEnd runs in both cases, straight after the upload coroutine is started rather than
		// after it ends.
		JALLELIX.DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog( JALLELIX.DialogManager.DIALOG_TYPE.COMMON, JALLELIX.DialogManager.DIALOG_BUTTON_TYPE.YES_NO, "デバックログ送信",  "デバックログを送信しますか？");
		while( !dialog.IsFinished )
		{
			yield return null;
		}
		SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		if(dialog.Result == DialogManager.DIALOG_RESULT.YES)
		{
			DebugLogTrans();

			if(onEnd != null)
			{
				onEnd();
			}
		}
		else
		{
			if(onEnd != null)
			{
				onEnd();
			}
		}
	}
}
