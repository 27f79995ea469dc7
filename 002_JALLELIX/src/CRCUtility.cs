/*
 * Turns text of "bundleName,value" lines into a dictionary from bundle name to unsigned number.
 */
using System.Collections.Generic;
using UnityEngine;

//  config形式
//	バンドル名,ハッシュ値

public class CRCUtility
{
	public static Dictionary<string,uint> LoadFromString(string text)
	{
		Dictionary<string, uint> ret = new Dictionary<string, uint>();
		string[] lines = text.Split(new char[]{'\n','\r'},System.StringSplitOptions.RemoveEmptyEntries);
		for( var i=0 ; i<lines.Length; i++){
			string[] key_value = lines[i].Split(new char[]{','});
			// If a name appears twice, the later line wins; a line without a comma, or with a
			// value that is not a number, throws.
			ret[key_value[0]] = uint.Parse(key_value[1]);
		}

		return ret;
	}
}
