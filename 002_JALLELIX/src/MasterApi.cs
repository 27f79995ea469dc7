/*
 * Fetches the master data change list and individual tables, and unwraps table responses whose
 * JSON holds a rows array. Both routes carry the fixed segment "1.0.0".
 */
using UnityEngine;
using System.Collections.Generic;
using JALLELIX.Api.Request;
using JALLELIX.Api;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class MasterApi : NetworkApi
	{
		protected const string GET_CHANGE_LIST = "/resources/{0}";//リソース一覧取得
		protected const string GET_TABLE = "/resources/table/{0}/{1}";//リソースの中身取得

		/// <summary>
		/// 更新データ一覧取得（ マスタテーブル等 ）
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.ResourceList> GetChangeList(int localRevision)
		{
			var path = string.Format(GET_CHANGE_LIST, "1.0.0");

			var params_ = new Dictionary<string, string>();
			// The local revision goes in the query string under the name "revision".
			params_["revision"] = localRevision .ToString();

			return GetRequest<JALLELIX.Api.Response.ResourceList>(path, params_);
		}

		/// <summary>
		/// 指定テーブル取得（ マスタテーブル等 ）
		/// </summary>
		public ApiRequest GetTable(string tableName)
		{
			// Example: table "card" gives /resources/table/card/1.0.0.
			var path = string.Format(GET_TABLE, tableName, "1.0.0");
			return GetRequest(path);
		}

		public static T[] GetMasterTable<T>(ApiRequest req) where T : class
		{
			var rows = req.GetResponse<MasterTable<T>>();
			return rows.rows;
		}

		public static System.Array GetMasterTable(ApiRequest req, System.Type type)
		{
			// Builds MasterTable<type> at run time for callers that know the row type only as a
			// Type. A value type throws here, because MakeGenericType enforces the class
			// constraint.
			var generictype = typeof(MasterTable<>).MakeGenericType(type);
			var generic = req.GetResponse(generictype);
			var fieldinfo = generictype.GetField("rows");
			return fieldinfo.GetValue(generic) as System.Array;
		}

		private class MasterTable<T> where T : class
		{
			public T[] rows = new T[0];
		}
	}
}
