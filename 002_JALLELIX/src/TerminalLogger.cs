/*
 * Collects Unity log messages and crash reports into an in-memory buffer and writes them to a log
 * file in the temporary cache folder. Initialize runs only once; it subscribes to
 * Application.logMessageReceived and moves any stored crash reports into the file right away.
 * Other messages stay in memory until FlushLog is called, and FlushLog empties the buffer after
 * writing.
 */
namespace JALLELIX
{
    using System.Diagnostics;
    using System.Text;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    /// <summary>
    /// ノートPCのターミナルログのようなクラス
    /// </summary>
    public class TerminalLogger : Singleton<TerminalLogger>
    {
        // 50KiBバッファ
        private const int LOG_BUFFER = 51200;

        // 1度初期化を行ったらtrue
        private bool initialized;
        
        private StringBuilder logBuilder;
        private string filePath;

        public void Initialize()
        {
            if (!initialized)
            {
                filePath = Application.temporaryCachePath + "/JALLELIX.log";
                Application.logMessageReceived += HandleLog;
                logBuilder = new StringBuilder(LOG_BUFFER);

                CrashReport[] reports = CrashReport.reports;
                // Reports are written and then removed, so later launches do not write the same
                // reports again.
                if (reports.Length > 0)
                {
                    foreach (CrashReport report in reports)
                    {
                        logBuilder.Append(report.text);
                    }

                    FlushLog();
                    CrashReport.RemoveAll();
                }
                initialized = true;
            }
            
        }

        private void HandleLog(string condition, string stackTrace, LogType type)
        {
            // 1行ごとの改行を素早く
            logBuilder.AppendLine(condition);
            // Each message is followed by its stack trace on a separate line; the log type is not
            // recorded.
            logBuilder.AppendLine(stackTrace);
            
        }

        public void FlushLog()
        {
            JallelixUtility.WriteFile(filePath, logBuilder.ToString(), true);
            // Clearing after the write means each flush writes only the text gathered since the
            // previous one.
            logBuilder.Length = 0;
        }

        public void DeleteLog()
        {
            // Writes an empty string to the file; the in-memory buffer is left unchanged.
            JallelixUtility.WriteFile(filePath, string.Empty, false);
        }
    }
}
