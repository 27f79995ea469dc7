/*
 * Handles tagged debug logging and its per-tag settings file. LoadConf reads a CSV of tag name,
 * level, colour flag and colour from the Conf folder above Application.dataPath into the shared
 * static logConfs list. If the file is missing, unreadable or has a different row count than the
 * tag enum, LoadConf rebuilds it with CreateNewConfig and writes it back. ConvertConf turns the
 * in-memory list back into the same CSV form. The Log, LogWarning and LogError calls pass through
 * CreateLog before reaching Unity's Debug output.
 */
namespace JALLELIX
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    // カスタムログ
    public class CustomLog
    {
        /// <summary>
        /// Relative suffix only; LoadConf appends it to Application.dataPath, so the file sits in a
        /// Conf folder beside the Assets folder.
        /// </summary>
        private const string CONF_PATH = "/../Conf/custom_log.conf";

        // コンフィグファイルのヘッダ
        private static List<string> HEADER = new List<string>()
        {
            "Name", 
            "Level", 
            "IsColor",
            "Color",
        };

        // コンフィグファイルへのパス
        static public string PATH
        {
            // Returns the relative suffix, not a full path.
            get { return CONF_PATH; }
        }

        // コンフィグファイルリスト
        public static List<CustomLogConf> logConfs;
        /// <summary>
        /// Loads the conf.
        /// </summary>
        [Conditional("DEBUG_TRACE")]
        public static void LoadConf()
        {
            // The list is reset first, so a missing file or a parse exception leaves it empty and
            // falls through to the row-count check.
            logConfs = new List<CustomLogConf>();
            string text = string.Empty;

            System.Text.Encoding encode = System.Text.Encoding.UTF8;
            string file_name = Application.dataPath + CONF_PATH;
            byte[] bytes = JallelixUtility.ReadFile(file_name);
            if (bytes != null)
            {
                text = encode.GetString(bytes);
                try
                {
                    logConfs = JallelixUtility.CSVParse<CustomLogConf>(text);
                }
                catch (System.Exception _e)
                {
                    Debug.LogWarning("CustomLogConf Load Faild : " + _e.Message);
                }
            }

            // Any mismatch, including an empty list, rebuilds the whole file; the rebuilt text is
            // parsed again so logConfs matches what was written.
            if (logConfs.Count != (int)CustomLogTag.Num)
            {
                Debug.LogWarning("Create New Custom Log Config");
                text = CreateNewConfig(logConfs);
                JallelixUtility.WriteFile(Application.dataPath + CONF_PATH, text, false);
                logConfs = JallelixUtility.CSVParse<CustomLogConf>(text);
            }
        }

        /// <summary>
        /// コンフィグ新規作成
        /// </summary>
        /// <param name="_old_conf">元となった設定</param>
        /// <returns>生成されたコンフィグファイル</returns>
        private static string CreateNewConfig(List<CustomLogConf> _old_conf)
        {
            StringBuilder data = new StringBuilder(1024);

            data.AppendLine(string.Join(",", HEADER.ToArray()));
            // The same row count as checked in LoadConf. Adding a tag also means changing the
            // last-row check below.
            for (int i = 0; i < (int)CustomLogTag.Num; i++)
            {
                CustomLogTag type = (CustomLogTag)i;
                string type_name = type.ToString();
                data.Append(type_name + ",");

                // Array.Find returns the first stored row whose Name starts with the tag name, or
                // null; a tag "Net" would also match a stored row "Network".
                CustomLogConf old = System.Array.Find(
                    _old_conf.ToArray(), 
                    (_p) => 
                    {
                        return _p.Name.StartsWith(type_name);
                    }
                );

                if (old != null)
                {
                    data.Append(old.Level.ToString() + ",");
                    data.Append(old.IsColor ? "1," : "0,");
                    // ToHtmlStringRGBA writes eight hex digits with no leading '#', e.g.
                    // "FFFFFFFF" for white.
                    data.Append(ColorUtility.ToHtmlStringRGBA(old.Color));
                }
                else
                {
                    // A tag with no stored row defaults to level 0, colour on, white.
                    data.Append("0,");
                    data.Append("1,");
                    data.Append(ColorUtility.ToHtmlStringRGBA(Color.white));
                }
                
                // Only rows with index 0 to 6 get a line break; a row at index 7 or later is
                // written without one.
                if (i < 7)
                {
                    data.AppendLine();
                }
            }

            return data.ToString();
        }

        
        /// <summary>
        /// Unlike CreateNewConfig, every row here ends with a line break; a null list yields only
        /// the header line.
        /// </summary>
        public static string ConvertConf()
        {
            StringBuilder data = new StringBuilder(256);

            data.AppendLine(string.Join(",", HEADER.ToArray()));
            if (logConfs != null)
            {
                foreach (var conf in logConfs)
                {
                    data.Append(conf.Name).Append(",");
                    data.Append(conf.Level).Append(",");
                    data.Append(conf.IsColor ? 1 : 0).Append(",");
                    data.AppendLine(ColorUtility.ToHtmlStringRGBA(conf.Color));
                }
            }

            return data.ToString();
        }

        /// <summary>
        /// Because of Conditional, calls to this method are dropped at compile time unless
        /// DEBUG_TRACE is defined; the same applies to LoadConf, LogWarning and LogError.
        /// </summary>
        [Conditional("DEBUG_TRACE")]
        public static void Log(object _message, CustomLogTag _tag)
        {
            string tag    = _tag.ToString();
            string log    = string.Empty;

            if (CreateLog(_message, tag, CustomLogLevel.Log, out log))
            {
                Debug.Log(log);
            }
        }

        [Conditional("DEBUG_TRACE")]
        public static void LogWarning(string _message, CustomLogTag _tag)
        {
            string tag    = _tag.ToString();
            string log    = string.Empty;

            if (CreateLog(_message, tag, CustomLogLevel.Warning, out log))
            {
                Debug.LogWarning(log);
            }
        }

        [Conditional("DEBUG_TRACE")]
        public static void LogError(string _message, CustomLogTag _tag)
        {
            string tag    = _tag.ToString();
            string log    = string.Empty;

            if (CreateLog(_message, tag, CustomLogLevel.Error, out log))
            {
                Debug.LogError(log);
            }
        }

        /// <summary>
        /// Returns the message text unchanged and always true, so the tag and level never filter or
        /// decorate the output here.
        /// </summary>
        private static bool CreateLog(object _message, string _tag, CustomLogLevel _level, out string _log)
        {
            _log = _message.ToString();
            return true;
        }
    }
}
