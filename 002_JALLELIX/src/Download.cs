/*
 * Runs the loading scene that brings local data up to date before play continues. It downloads
 * resource files, syncs master tables against the revision stored in LocalSave, loads the card and
 * costume icon atlases, reloads the string bundle and swaps the audio cue sheet, then fades out to
 * the "UpdateUser" scene. Process runs these steps in order as coroutines and checks the shared
 * m_IsError flag after each one, stopping early once it is set. Failures are reported through the
 * OnError overloads, which show a dialog and return to "Title", or hand the request to its
 * DefaultError handling.
 */
using System;
using System.Collections;
using JALLELIX;
using JALLELIX.Api;
using JALLELIX.Api.Response;

namespace JALLELIX
{
    public class Download : LoadingSceneBase
    {
        /// <summary>
        /// Set by each failing step and by the dialog-based OnError; Process and the master table
        /// sync read it to stop. It is reset to false only at the start of Process.
        /// </summary>
        private bool m_IsError;

        protected override void Awake()
        {
            base.Awake();
            // These labels are filled from JallelixStringList before Process reloads the string
            // bundle.
            captionLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.DOWNLOAD_CAPTION);
            attentionMessage.text = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.DOWNLOAD_ATTENTION);
        }

        protected override void Start()
        {
            base.Start();

            // The download manager is reset before ResourceDownload_Coroutine calls Download on
            // it.
            SingletonMonoBehaviour<DownloadManager>.Instance.Reset();
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(AtomCueList.BGM_SE_VC.BGM_DL);

            DeactiveProgress();

            StartCoroutine(Process());
        }

        IEnumerator Process()
        {
            m_IsError = false;
            // Both indicator scopes cover every sync step and are disposed when the block ends,
            // including when a step leaves early through yield break.
            using (new IndicatorEventMaskOffScope(INDICATOR_TYPE.CONNECTING))
            using (new IndicatorDisableScope(INDICATOR_TYPE.CONNECTING))
            {
                // リソースの同期
                yield return StartCoroutine(ResourceDownload_Coroutine());
                // Leaving here also skips the fade to "UpdateUser", so the scene change done by
                // OnError, or the request's default error handling, is what follows.
                if (m_IsError) yield break;

                // マスターデータの同期
                yield return StartCoroutine(SyncMasterTables_Coroutine());
                if (m_IsError) yield break;

                // 各種アイコンアトラスのロード
                yield return StartCoroutine(SingletonMonoBehaviour<IconManager>.Instance.LoadCardIconAtlas());
                if (m_IsError) yield break;

                yield return StartCoroutine(SingletonMonoBehaviour<IconManager>.Instance.LoadCostumeIconAtlas());
                if (m_IsError) yield break;

                // 文字列バンドルの同期
                yield return StartCoroutine(JallelixStringList.LoadFromAssetBundle());
                if (m_IsError) yield break;

                yield return StartCoroutine(ChangeCueSheet());
                if (m_IsError) yield break;
            }

            // Reached only when no step set m_IsError; the scene change runs in the fade-out
            // callback.
            GameManager.Instance.FadeOut(() =>
            {
                ChangeScene("UpdateUser");
            });
        }

        private IEnumerator ResourceDownload_Coroutine()
        {
            var dlman = SingletonMonoBehaviour<DownloadManager>.Instance;

            // Download starts the transfer; the loop then polls once per frame until IsDownloading
            // turns false.
            dlman.Download();
            while (dlman.IsDownloading)
            {
                // Guards the division below while the file total is still zero.
                if (dlman.TotalFileCount > 0)
                {
                    // Integer percentage, truncated: 37 of 200 files gives 3700 / 200 = 18.
                    int per = dlman.DownloadedFileCount * 100 / dlman.TotalFileCount;
                    SetProgress(dlman.DownloadedFileCount, dlman.TotalFileCount, per, dlman.DownloadedFileCount, dlman.TotalFileCount);
                }
                yield return null;
            }

            // A timeout or any error other than None fails this step. When the manager reports
            // ErrorHandled, no dialog is shown here, but m_IsError is still set so Process stops.
            if (dlman.IsTimeOut || (dlman.Error != DownloadManager.ErrorType.None))
            {
                if (!dlman.ErrorHandled)
                {
                    yield return StartCoroutine(OnError(dlman.IsTimeOut, dlman.Error));
                }
                m_IsError = true;
                yield break;
            }
        }

        private IEnumerator SyncMasterTables_Coroutine()
        {
            bool result = false;

            counterLabel.text = string.Empty;

            // Repeats until LoadMasterTable succeeds. Each pass reads the saved revision again, so
            // after a failed load, which stores 0, the next pass requests the change list from
            // revision 0.
            while (result == false)
            {
                var api = GetComponent<MasterApi>();

                int revision = LocalSave.GetInt("MASTER_TABLE_REVISION", 0);
                using(var req = api.GetChangeList(revision))
                {
                    yield return req;

                    if (req.IsSuccess)
                    {
                        int total = req.Response.resources.Length;
                        int count = 0;

                        foreach(Resource info in req.Response.resources)
                        {
                            yield return StartCoroutine(SyncMasterTable_Coroutine(info));
                            // Any failed table request or write sets m_IsError, which ends the
                            // whole sync without saving a revision.
                            if (m_IsError) yield break;
                            ++count;

                            // Progress here counts change-list entries handled, not files: with 5
                            // entries, after the second it shows 2 of 5.
                            SetProgress(count, total, count, total);
                        }

                        // The revision advances to latest_revision only after the tables load; on
                        // failure it drops to 0.
                        result = Data.Master.Instance.LoadMasterTable();
                        if(result)
                        {
                            LocalSave.SetInt("MASTER_TABLE_REVISION", req.Response.latest_revision);
                        }
                        else
                        {
                            LocalSave.SetInt("MASTER_TABLE_REVISION", 0);
                        }
                        LocalSave.Save();
                    }
                    else
                    {
                        // A failed change-list request ends the coroutine with result still false;
                        // OnError sets m_IsError, so Process stops.
                        yield return StartCoroutine(OnError(req));
                        yield break;
                    }
                }
            }

            yield return null;
        }

        private IEnumerator SyncMasterTable_Coroutine(Resource info)
        {
            // Only entries in the "table" category that name a class are fetched; any other entry
            // is counted as done without a request.
            if (info.category == "table" && !string.IsNullOrEmpty(info.open_class))
            {
                var api = GetComponent<MasterApi>();
                using(var req = api.GetTable(info.label))
                {
                    yield return req;

                    if (req.IsSuccess)
                    {
                        // The class is looked up as "JALLELIX.Data." plus open_class. An unknown name
                        // skips the table without an error.
                        Type type = Type.GetType("JALLELIX.Data." + info.open_class);
                        if(type != null)
                        {
                            Array table = MasterApi.GetMasterTable(req, type);
                            // A false return from CSVWriter is treated as a storage write failure:
                            // the storage dialog is shown and the game returns to "Title".
                            if(!JallelixUtility.CSVWriter(table, type, Data.Master.USE_CRYPT_FILE))
                            {
                                m_IsError = true;
                                yield return StartCoroutine(OnError(false, false, true));
                            }
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(OnError(req));
                    }
                }
            }
        }

        /// <summary>
        /// Plays a BGM cue and waits until BGM playback stops before loading the audio
        /// configuration, the cue table and the "BGM_SE_VC" sheet from local storage.
        /// </summary>
        private IEnumerator ChangeCueSheet()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(AtomCueList.BGM_SE_VC.BGM_FO_001);

            // One frame passes before IsBGMPlaying is first polled.
            yield return null;

            while (SingletonMonoBehaviour<AudioManager>.Instance.IsBGMPlaying)
            {
                yield return null;
            }

            SingletonMonoBehaviour<AudioManager>.Instance.LoadAcf();
            SingletonMonoBehaviour<AudioManager>.Instance.LoadCueTable();
            SingletonMonoBehaviour<AudioManager>.Instance.AddCueSheetFromLocalStorage("BGM_SE_VC");

            yield return null;
        }

        private IEnumerator OnError(ApiRequest req)
        {
            // Timeouts and network errors get the retry dialog and a return to "Title"; any other
            // failure sets m_IsError and hands the request to DefaultError.
            if (req.IsTimeOut || req.IsNetworkError)
            {
                yield return StartCoroutine(OnError(req.IsTimeOut, req.IsNetworkError, false));
            }
            else
            {
                m_IsError = true;
                yield return req.DefaultError(this);
            }
        }

        private IEnumerator OnError(bool is_time_out, DownloadManager.ErrorType error)
        {
            // StorageError maps to the storage flag and every other error to the network flag; in
            // the three-flag overload the timeout flag still takes priority over both.
            if (error == DownloadManager.ErrorType.StorageError)
            {
                yield return StartCoroutine(OnError(is_time_out, false, true));
            }
            else
            {
                yield return StartCoroutine(OnError(is_time_out, true, false));
            }
        }

        private IEnumerator OnError(bool is_time_out, bool is_net_error, bool is_storage_error)
        {
            string caption = string.Empty;
            string message = string.Empty;

            // Flags are checked in the order timeout, network, storage; timeout and network give
            // the same caption and retry text. With no flag set, the dialog gets empty strings.
            if(is_time_out)
            {
                caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
                message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT);
            }
            else if(is_net_error)
            {
                caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
                message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT);
            }
            else if(is_storage_error)
            {
                caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.STRAGE_WRITE_ERROR_CAPTION);
                message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.STRAGE_WRITE_ERROR_CONTENT);
            }

            DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
            // Holds this coroutine, and so the calling step, until the player finishes with the
            // dialog.
            while (!dialog.IsFinished)
            {
                yield return null;
            }
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

            // m_IsError is set before "Title" loads, so the caller stops once this coroutine
            // returns.
            m_IsError = true;
            SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("Title");
        }
    }
}
