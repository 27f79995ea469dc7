/*
 * Static helpers shared across the game: parenting GameObjects, file reads and writes, a
 * reflection-based CSV format for arrays of plain objects, XML serialization, rounding toward
 * zero, a rarity to drop-item mapping and instantiating assets held by ResourceManager. The file
 * helpers log and return null or false on error instead of throwing, while the XML helpers let
 * exceptions through. CSVWriter saves a type's public instance properties under temporaryCachePath
 * as Name.bin, optionally encrypted with Crypt and the JallelixProperty keys. CSVReader and
 * CSVParse reverse it by matching header names to property names, so both sides must use the same
 * encryption flag.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;
using Debug = UnityEngine.Debug;

namespace JALLELIX
{
    public static class JallelixUtility
    {
        #region Path

        public static readonly string[] AlignmentTypeFileNames =
            new string[] { String.Empty, "arts", "science", "physical" };

        public static readonly string[] BulletTypeFileNames =
            new string[] { String.Empty, "attack", "rapidfire", "burst", "slash", "laser", "bomb" };

        public static readonly string[] RarityFileNames =
            new string[] { String.Empty, "N", "R", "SR", "SSR" };

        public static string XMLDirectory
        {
            // Ends in a slash so file names can be appended directly; CSVWriter writes to this
            // same folder.
            get { return Application.temporaryCachePath + "/"; }
        }

        #endregion

        #region Utility

        /// <summary>
        /// 親子関係設定（サイズ位置初期化あり）
        /// </summary>
        public static void SetParent(GameObject _parent, GameObject _child, bool _init = true)
        {
            // Assigning transform.parent keeps the child's world pose; the layer is copied to the
            // child alone, not to its descendants.
            _child.transform.parent = _parent.transform;
            _child.layer = _parent.layer;

            // With _init the child is reset to the parent's origin, zero world rotation
            // (eulerAngles, not localEulerAngles) and unit local scale.
            if (_init)
            {
                _child.transform.localPosition = Vector3.zero;
                _child.transform.eulerAngles = Vector3.zero;
                _child.transform.localScale = Vector3.one;
            }
        }

        public static UI2DSprite CreateUI2DSprite(ref GameObject _target, ref Sprite _sprite)
        {
            // The added component is fetched again with GetComponent; Snap then calls
            // MakePixelPerfect to size the widget to the sprite's pixels.
            _target.AddComponent<UI2DSprite>();
            UI2DSprite sprite = _target.GetComponent<UI2DSprite>();

            sprite.sprite2D = _sprite;
            sprite.Snap();

            return sprite;
        }

        #endregion Utility

        #region File

        public static byte[] ReadFile(string _path)
        {
            byte[] ret = null;

            try
            {
                // Any exception, including a missing file, is logged and turns into a null result,
                // which CSVReader treats as failure.
                using (FileStream fs_bin = new FileStream(_path, FileMode.Open, FileAccess.Read))
                {
                    // The buffer is sized to the whole file and filled with a single Read call.
                    ret = new byte[fs_bin.Length];
                    fs_bin.Read(ret, 0, ret.Length);
                }
            }
            catch (Exception)
            {
                Debug.LogWarning("ReadFile Thow Path : " + _path);
            }

            return ret;
        }

        public static bool WriteFile(string _path, string _data, bool _add = false)
        {
            // With _add false an existing file is overwritten; true appends to it.
            return WriteFile(_path, _data, Encoding.UTF8, _add);
        }

        public static bool WriteFile(string _path, string _data, Encoding _encoding, bool _add = false)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(_path, _add, _encoding))
                {
                    sw.Write(_data);
                }
            }
            catch (Exception e)
            {
                // Errors are reported through the return value rather than thrown.
                Debug.LogWarning("WriteFile Thow Exception : " + e.Message + ", path : " + _path);
                return false;
            }

            return true;
        }

        public static void DeleteFile(string _path)
        {
            try
            {
                // Any exception is logged as a warning and discarded.
                File.Delete(_path);
            }
            catch (Exception)
            {
                Debug.LogWarning("DeleteFile Input File is Not Found... : " + _path);
            }
        }

        public static bool WriteFileForBinary(string _path, byte[] _data)
        {
            try
            {
                // FileMode.Create truncates an existing file, so the result holds exactly _data.
                using (FileStream fs = new FileStream(_path, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter writer = new BinaryWriter(fs))
                    {
                        writer.Write(_data, 0, _data.Length);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("WriteFile Thow Exception : " + e.Message + ", path : " + _path);
                return false;
            }

            return true;
        }

        #endregion File

        #region CSV

        /// <summary>
        /// CSV書き出し
        /// </summary>
        public static bool CSVWriter(Array target, Type type, bool isEncrypt = false)
        {
            // Null or empty input writes nothing and returns false.
            if (target == null || target.Length <= 0)
            {
                return false;
            }

            // Column order follows GetProperties; CSVParse maps columns by header name, so the
            // order need not match on read.
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            IEnumerable<string> headers = properties.Select(p => p.Name);
            string header = string.Join(",", headers.ToArray());

            // Initial capacity only; the builder grows as needed.
            StringBuilder sb = new StringBuilder(2560);//100*25=2500
            sb.AppendLine(header);

            foreach (object row in target)
            {
                // Values use the invariant culture. CR is dropped and LF becomes a literal
                // backslash-n, which SetProperty turns back into a newline for string properties.
                // Fields are not quoted, so the round trip holds only for values without commas.
                IEnumerable<string> columns = properties.Select(p => Convert.ToString(p.GetValue(row, null), CultureInfo.InvariantCulture).Replace("\r", string.Empty).Replace("\n", @"\n"));
                string data = string.Join(",", columns.ToArray());
                sb.AppendLine(data);
            }

            string[] typeNameParts = type.ToString().Split('.');
            // The file is named after the type name without its namespace. For example,
            // JALLELIX.Data.Foo is saved as Foo.bin.
            string typeName = typeNameParts[typeNameParts.Length - 1];

            // Same folder as XMLDirectory; any existing file for the type is replaced.
            string path = Application.temporaryCachePath + "/" + typeName + ".bin";

            byte[] encData;
            // An encrypted file must be read back with CSVReader's isDecypt set to true.
            if (isEncrypt)
            {
                encData = Crypt.EncryptText(sb.ToString(), JallelixProperty.CryptKey1, JallelixProperty.CryptKey2);
            }
            else
            {
                encData = Encoding.UTF8.GetBytes(sb.ToString());
            }

            return WriteFileForBinary(path, encData);
        }

        public static bool CSVWriter<T>(T[] target, bool isEncrypt = false) where T : class
        {
            return CSVWriter((Array)target, typeof(T), isEncrypt);
        }

        public static List<T> CSVReader<T>(string path, bool isDecypt = false) where T : class, new()
        {
            // If the file is missing, fileData is null and the read counts as a failure.
            byte[] fileData = ReadFile(path);
            if (fileData == null)
            {
                return null;
            }
            string csv;

            if (isDecypt)
            {
                // Decryption uses the same key pair as CSVWriter's encryption.
                csv = Crypt.DecryptText(fileData, JallelixProperty.CryptKey1, JallelixProperty.CryptKey2);
            }
            else
            {
                csv = Encoding.UTF8.GetString(fileData);
            }

            return CSVParse<T>(csv);
        }

        public static List<T> CSVParse<T>(string _csv) where T : class, new()
        {
            List<T> ret = new List<T>();

            // The whole text is trimmed, so trailing blank lines disappear, and CR is removed so
            // CRLF and LF files split alike.
            string trim = _csv.Trim().Replace("\r", string.Empty);
            List<string> lines = trim.Split('\n').ToList();

            // Text with only a header, or none, gives an empty list, not null.
            if (lines.Count < 2)
            {
                return ret;
            }

            string[] header = lines[0].Split(',');
            lines.RemoveAt(0);

            foreach (var line in lines)
            {
                T type = ParseLine<T>(line, header);

                if (type != null)
                {
                    ret.Add(type);
                }
                else
                {
                    // Parsing is all or nothing: one rejected line makes the whole result null.
                    // For example, the lines a,b then 1,2, an empty line and 3,4 return null,
                    // because ParseLine rejects the empty line.
                    return null;
                }
            }

            return ret;
        }

        private static T ParseLine<T>(string _csv_line, string[] _header) where T : class, new()
        {
            if (string.IsNullOrEmpty(_csv_line))
            {
                return null;
            }

            // A plain comma split with no quote handling.
            string[] data = _csv_line.Split(',');

            // A single-field line is rejected even when the header has one column, so a type needs
            // at least two columns to load.
            if (data.Length == 1)
            {
                return null;
            }

            // A line whose column count differs from the header's is logged and rejected.
            if (data.Length != _header.Length)
            {
                Debug.LogWarning(string.Format("can't load: {0}", _csv_line));
                return null;
            }

            T ret = new T();

            Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
            for (int i = 0; i < data.Length; i++)
            {
                // A header that repeats a name makes Dictionary.Add throw.
                dataDictionary.Add(_header[i], data[i]);
            }

            // propertyInfos is a static scratch map shared by every call and refilled for each
            // line.
            propertyInfos.Clear();

            foreach (string key in dataDictionary.Keys)
            {
                // Each header must name a public instance property of T; otherwise GetProperty
                // returns null and SetProperty throws on it.
                PropertyInfo pi = ret.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                propertyInfos.Add(key, pi);
            }

            foreach (KeyValuePair<string, PropertyInfo> kv in propertyInfos)
            {
                SetProperty(ref ret, kv.Value, dataDictionary[kv.Key]);
            }

            return ret;
        }
        private static Dictionary<string, PropertyInfo> propertyInfos = new Dictionary<string, PropertyInfo>();

        private static void SetProperty<T>(ref T ret, PropertyInfo _info, object _value)
        {
            // String values keep their surrounding spaces; only the backslash-n escape is
            // expanded.
            if (_info.PropertyType == typeof(string))
            {
                _info.SetValue(ret, ((string)_value).Replace(@"\n", Environment.NewLine), null);
            }
            else
            {
                // Non-string values are trimmed, and a blank value leaves the property at its
                // default.
                string value = _value.ToString().Trim();
                if (!string.IsNullOrEmpty(value))
                {
                    // Only int, float, bool and Color are converted; other property types are left
                    // unset.
                    if (_info.PropertyType == typeof(int))
                    {
                        // int.Parse uses the current culture. float.Parse uses the invariant
                        // culture, matching the format the writer produces.
                        _info.SetValue(ret, int.Parse(value), null);
                    }
                    else if (_info.PropertyType == typeof(float))
                    {
                        _info.SetValue(ret, float.Parse(value, CultureInfo.InvariantCulture), null);
                    }
                    else if (_info.PropertyType == typeof(bool))
                    {
                        // Accepts an integer, where any nonzero value is true (2 gives true, 0
                        // false), or True/False text through bool.Parse, which throws on anything
                        // else.
                        int i = 0;
                        if (!int.TryParse(value, out i))
                        {
                            i = bool.Parse(value) ? 1 : 0;
                        }
                        _info.SetValue(ret, i != 0, null);
                    }
                    else if (_info.PropertyType == typeof(Color))
                    {
                        Color color = Color.white;
                        // The value is hex without the leading #, which is added here; e.g. FF0000
                        // gives red.
                        ColorUtility.TryParseHtmlString(string.Format("#{0}", value), out color);
                        _info.SetValue(ret, color, null);
                    }
                }
            }
        }

        #endregion CSV

        /// <summary>
        /// 指定した桁数で切り捨て
        /// </summary>
        /// <param name="_value">切り捨てたい値</param>
        /// <param name="_digits">小数点以下の桁数</param>
        /// <returns></returns>
        public static float ToRoundDown(float _value, int _digits = 2)
        {
            // Truncates toward zero: with 2 digits, 1.239 becomes floor(123.9)/100 = 1.23 and
            // -1.239 becomes ceil(-123.9)/100 = -1.23. Results are floats, so they may not be
            // exact decimals.
            float baseDigitNum = (float)Math.Pow(10, _digits);
            return _value > 0
                ? Mathf.Floor(_value * baseDigitNum) / baseDigitNum
                : Mathf.Ceil(_value * baseDigitNum) / baseDigitNum;
        }

        /// <summary>
        /// 指定した桁数で切り捨て
        /// </summary>
        /// <param name="_value">切り捨てたい値</param>
        /// <param name="_digits">小数点以下の桁数</param>
        /// <returns></returns>
        public static Vector3 ToRoundDown(Vector3 _value, int _digits = 2)
        {
            // Each component is truncated toward zero in the same way as the float overload.
            float baseDigitNum = (float)Math.Pow(10, _digits);
            float x = _value.x > 0
                ? Mathf.Floor(_value.x * baseDigitNum) / baseDigitNum
                : Mathf.Ceil(_value.x * baseDigitNum) / baseDigitNum;
            float y = _value.y > 0
                ? Mathf.Floor(_value.y * baseDigitNum) / baseDigitNum
                : Mathf.Ceil(_value.y * baseDigitNum) / baseDigitNum;
            float z = _value.z > 0
                ? Mathf.Floor(_value.z * baseDigitNum) / baseDigitNum
                : Mathf.Ceil(_value.z * baseDigitNum) / baseDigitNum;

            return new Vector3(x, y, z);
        }

        #region XML

        public static string XMLSerialize<T>(T target, string _file_name = null) where T : class
        {
            // Writes into XMLDirectory, the folder XMLDeserialize reads from.
            return XMLSerialize(target, XMLDirectory, _file_name);
        }

        public static string XMLSerialize<T>(T _target, string _path, string _file_name) where T : class
        {
            string file_name = string.Empty;
            // Without a name, the type name after its last dot is used, as in CSVWriter.
            if (_file_name == null)
            {
                Type type = typeof(T);
                string[] typeNameParts = type.ToString().Split('.');
                file_name = typeNameParts[typeNameParts.Length - 1];
            }
            else
            {
                file_name = _file_name;
            }

            // _path is joined with no separator, so it must end in one; the .bin extension is used
            // even though the content is XML text.
            string full_path = _path + file_name + ".bin";

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // UTF-8 without a byte order mark, overwriting any existing file; XMLDeserialize reads
            // with the same encoding.
            using (var sw = new StreamWriter(full_path, false, new UTF8Encoding(false)))
            {
                serializer.Serialize(sw, _target);
            }

            return full_path;
        }

        public static T XMLDeserialize<T>(string _file_name) where T : class
        {
            // Reads only from XMLDirectory; unlike ReadFile, a missing file or invalid XML throws.
            string full_path = XMLDirectory + _file_name + ".bin";

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T ret = null;
            using (var sr = new StreamReader(full_path, new UTF8Encoding(false)))
            {
                ret = (T)serializer.Deserialize(sr);
            }

            return ret;
        }

        public static string XMLSerializeToString<T>(T target) where T : class
        {
            string ret = string.Empty;
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            // StringWriterUTF8 makes the XML declaration name utf-8 instead of StringWriter's
            // default utf-16.
            using (StringWriterUTF8 writer = new StringWriterUTF8())
            {
                serializer.Serialize(writer, target);
                ret = writer.ToString();
            }

            return ret;
        }

        public static T XMLDeserializeFromString<T>(string _xml) where T : class
        {
            T ret = null;
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (StringReader reader = new StringReader(_xml))
            {
                ret = (T)serializer.Deserialize(reader);
            }

            return ret;
        }

        private class StringWriterUTF8 : StringWriter
        {
            public override Encoding Encoding
            {
                get
                {
                    return Encoding.UTF8;
                }
            }
        }

        #endregion XML

        #region convert enum value to other enum value

        public static DropItemType GetDropItemType(Rarity _rarity)
        {
            DropItemType ret;

            // Normal maps to Bronze, Rare to Silver, and SuperRare and SuperSpecialRare to Gold;
            // any other value throws ArgumentOutOfRangeException.
            switch (_rarity)
            {
                case Rarity.Normal:
                    {
                        ret = DropItemType.Bronze;
                        break;
                    }

                case Rarity.Rare:
                    {
                        ret = DropItemType.Silver;
                        break;
                    }

                case Rarity.SuperRare:
                case Rarity.SuperSpecialRare:
                    {
                        ret = DropItemType.Gold;
                        break;
                    }

                default: throw new ArgumentOutOfRangeException("_rarity");
            }

            return ret;
        }

        #endregion convert enum value to other enum value

        #region Shader

        /// <summary>
        /// シェーダー参照を強制的に作る
        /// </summary>
        public static void ReferenceShader(GameObject _src)
        {
            return;

        }

        #endregion Shader

        #region Instantiate

        public static T GetInstantiateObject<T>(string _bundle_name) where T : UnityEngine.Object
        {
            // Loads the asset by name through the ResourceManager singleton and returns a new
            // copy.
            return UnityEngine.Object.Instantiate<T>(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<T>(_bundle_name));
        }

        #endregion Instantiate

        #region debug mode only method

        /// <summary>
        /// Calls to this method compile away unless DEBUG_TRACE is defined.
        /// </summary>
        [Conditional("DEBUG_TRACE")]
        public static void ClearConsole()
        {
            return;
        }

        public static string GetLatestRevision()
        {
            return string.Empty;
        }

        public static void SaveLatestRevision(string path)
        {
        }

        #endregion debug mode only method
    }

    public static class CollectionExtensions
    {
        /// <summary>
        /// Runs action on each item in enumeration order; for List&lt;T&gt;, the instance ForEach
        /// method takes precedence over this extension.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            foreach (var item in collection)
            {
                action(item);
            }
        }
    }
}
