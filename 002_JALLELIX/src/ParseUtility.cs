/*
 * Splits a string on spaces and tabs and drops empty pieces, so runs of whitespace act as one
 * separator; for example, "a  b\tc" gives three items.
 */
using UnityEngine;

namespace JALLELIX
{
	public static class ParseUtility
	{
        public static string[] ParseArgs(this string text)
		{
			return text.Split(new char[]{' ', '\t'},System.StringSplitOptions.RemoveEmptyEntries); 
		}
	}
}
