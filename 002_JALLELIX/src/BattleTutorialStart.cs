/*
 * Runs the start of the battle tutorial: on scene start it asks the player whether to play the
 * tutorial. A yes requests a tutorial battle from the server and moves to the Battle scene. A no
 * finishes the tutorial without playing it and moves to HomeTop. Each server step is its own
 * coroutine using the TutorialApi component on the same GameObject. A communication failure shows
 * a yes/no retry dialog: yes restarts that coroutine and no returns to the Title scene. Each
 * dialog is closed through DialogManager.CloseDialog once its result has been read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JALLELIX;
using JALLELIX.Api;
using MiniJSON;
using JALLELIX.Api.Request;
using JALLELIX.Api.Response;

namespace JALLELIX
{
public class BattleTutorialStart : SceneBehaviour 
{
	protected override void Start()
	{
		base.Start();
		// The dialog flow has to wait across frames, so it runs as a coroutine rather than inside
		// Start.
		StartCoroutine( ConfirmPlayTutorial());
	}

	IEnumerator ConfirmPlayTutorial()
	{
        string caption = JallelixStringList.GetString( JallelixStringList.Category.Popup , JallelixStringList.Popup.TUTORIAL_START_DIALOG_CAPTION );
        string message = JallelixStringList.GetString( JallelixStringList.Category.Popup , JallelixStringList.Popup.TUTORIAL_START_DIALOG_CONTENT );
        var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
			
        // yield return 0 waits one frame per check, so the coroutine idles until the player has
        // answered.
        while( dialog.IsFinished == false ) { yield return 0; }
        if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
        {
            StartCoroutine(StartTutorialBattle());
        }
        else
        {
            // Declining while a resumable battle is flagged (nonzero) first ends that battle on
            // the server. EndTutorialBattle then runs UpdateBattleTutorial itself on success, so
            // both decline branches reach the same status update.
            if (SingletonMonoBehaviour<GameManager>.Instance.GameState.battle_resume_flg != 0)
            {
                StartCoroutine(this.EndTutorialBattle());
            }
            else
            {
                StartCoroutine(this.UpdateBattleTutorial());
            }
        }
        
        // StartCoroutine runs the started coroutine up to its first yield before returning, so by
        // this line the next request or status update has already begun.
        SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
	}
	
	/// <summary>
	/// Requests a tutorial battle through TutorialApi; the using block disposes the request when
	/// this coroutine leaves it.
	/// </summary>
	IEnumerator StartTutorialBattle()
    {
        TutorialApi api = this.gameObject.GetComponent<TutorialApi>();
        using (ApiRequest req = api.StartTutorialBattle())
        {
            // After the yield on the request, its success flag decides between OnComplete and
            // OnFailed.
            yield return req;
    
            if (req.IsSuccess == true)
            {
                OnComplete(req);
            }
            else
            {
                StartCoroutine( OnFailed( req ) );
            }
        }
    }
	/// <summary>
	/// Stores the BattleStart response as new BattleData for its stage_id and clears the player's
	/// helper ID list. It then switches to the Battle scene and sends the tutorial-start event.
	/// </summary>
	void OnComplete( ApiRequest _req )
    {
        JALLELIX.Api.Response.BattleStart res = _req.GetResponse<JALLELIX.Api.Response.BattleStart>();
            
        SingletonMonoBehaviour<GameManager>.Instance.BattleData = new BattleData(res.stage_id, res);
        SingletonMonoBehaviour<GameManager>.Instance.Player.ClearHelperIDList();
        ChangeScene("Battle", true);
		SingletonMonoBehaviour<PartyTrackManager>.Instance.SendTutorialStart();
	}
    /// <summary>
    /// Splits a failed start request into three cases. A timeout or network error offers a retry of
    /// StartTutorialBattle. A server error with FRAUD_TUTORIAL_QUEST goes straight to the status
    /// update, as after a decline. Any other failure goes to the request's DefaultError, which this
    /// coroutine waits on.
    /// </summary>
    IEnumerator OnFailed(ApiRequest _req)
    {

		if (_req.IsTimeOut || _req.IsNetworkError)
		{
			string caption = JallelixStringList.GetString( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
			string message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);
				
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
			
			while( dialog.IsFinished == false ) { yield return 0; }
			if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
			{
				StartCoroutine(StartTutorialBattle());
			}
			else
			{
				// Declining the retry abandons the tutorial flow.
				ChangeScene("Title", false);
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}
		else if (_req.IsServerError)
		{
            ApiError error = _req.Error;
            
            switch (error.error_code)
            {
            case Api.ErrorCode.FRAUD_TUTORIAL_QUEST://(1005) チュートリアルスキップ済み
               	StartCoroutine(this.UpdateBattleTutorial());
               	break;
            default:
                yield return _req.DefaultError( this );
                break;
            }
		}
		else
		{
			yield return _req.DefaultError( this );
		}
    }
	/// <summary>
	/// Ends the resumable tutorial battle on the server. On success the local resume data is
	/// deleted and the status update runs nested, so this coroutine finishes only after it.
	/// FRAUD_TUTORIAL_QUEST also deletes the resume data, but goes to HomeTop with no status update
	/// and no skip event.
	/// </summary>
	IEnumerator EndTutorialBattle()
    {
        TutorialApi api = this.gameObject.GetComponent<TutorialApi>();
        using (ApiRequest req = api.EndTutorialBattle())
        {
            yield return req;
            
            if (req.IsSuccess == true)
            {
                SingletonMonoBehaviour<GameManager>.Instance.DeleteBattleResumeData();
                // Yielding the coroutine instead of starting it nests the update, so it runs while
                // the request is still inside the using block.
                yield return this.UpdateBattleTutorial();
            }
			else if (req.IsTimeOut || req.IsNetworkError)
			{
				string caption = JallelixStringList.GetString( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
				string message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);
				
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
				
				while( dialog.IsFinished == false ) { yield return 0; }
				if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
				{
					// A yes reruns the whole end request, not only the status update.
					StartCoroutine(this.EndTutorialBattle());
				}
				else
				{
					ChangeScene("Title", false);
				}
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
			else if (req.IsServerError)
			{
				ApiError error = req.Error;
            
				switch (error.error_code)
				{
				case Api.ErrorCode.FRAUD_TUTORIAL_QUEST://(1005) チュートリアルスキップ済み
                    SingletonMonoBehaviour<GameManager>.Instance.DeleteBattleResumeData();
                    ChangeScene("HomeTop", false);
                    break;
				default:
					yield return req.DefaultError(this);
					break;
				}
			}
			else
			{
				yield return req.DefaultError( this );
			}
        }
	}
	
    /// <summary>
    /// Reports the "battleEnd" tutorial status through TutorialManager; on success it sends the
    /// tutorial-skip event and moves to HomeTop. Every decline path ends here.
    /// </summary>
    IEnumerator UpdateBattleTutorial()
    {
		yield return SingletonMonoBehaviour<TutorialManager>.Instance.UpdateStatus("battleEnd");
        
        // Asks whether to retry when the status update fails. Declining goes back to the title.
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsError)
        {
            string caption = JallelixStringList.GetString( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
            string message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);

            DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);

            while( dialog.IsFinished == false ) { yield return 0; }
            if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
            {
                StartCoroutine(this.UpdateBattleTutorial());
            }
            else
            {
                ChangeScene("Title", false);
            }
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            // yield break keeps the failure path from also sending the skip event and switching to
            // HomeTop.
            yield break;
        }

        SingletonMonoBehaviour<PartyTrackManager>.Instance.SendTutorialSkip();
        ChangeScene("HomeTop", false);
    }
	
	/// <summary>
	/// Handles network errors like OnFailed, with a yes restarting StartTutorialBattle; every other
	/// failure, with no special error codes, goes to DefaultError.
	/// </summary>
	IEnumerator OnUpdateTutoriaFaild( ApiRequest _req )
	{
		
		if (_req.IsTimeOut || _req.IsNetworkError)
		{
			string caption = JallelixStringList.GetString( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
			string message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error , JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);
				
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
			
			while( dialog.IsFinished == false ) { yield return 0; }
			if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
			{
				StartCoroutine(StartTutorialBattle());
			}
			else
			{
				ChangeScene("Title", false);
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}
		else
		{
			yield return _req.DefaultError( this );
		}
		
	}
}
}
