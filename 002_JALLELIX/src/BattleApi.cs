/*
 * Builds and sends the battle lifecycle requests: start, clear, retire, continue and resume. Each
 * method formats the stage id into a route template, fills a body from the request structures
 * where one is needed, and hands it to the NetworkApi GET or POST helper, returning the pending
 * ApiRequest. EndBattle also signs the clear statistics with an HMAC-SHA256 hex digest before
 * sending.
 */
using UnityEngine;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using JALLELIX.Api.Request;

namespace JALLELIX
{
	public class BattleApi : NetworkApi
	{
		protected const string START_BATTLE = "/battles/{0}/start";
		protected const string END_BATTLE = "/battles/{0}/clear";
		protected const string RETIRE_BATTLE = "/battles/{0}/retire";
		protected const string CONTINUE_BATTLE = "/battles/{0}/continue";
		protected const string RESUME_BATTLE = "/battles/resume";

		/// <summary>
		/// バトル開始
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.BattleStart> StartBattle(int stage_id, int deck_no, JALLELIX.Api.Request.HelperData helper)
		{
			string path = string.Format(START_BATTLE, stage_id);

			BattleStart req = new BattleStart();
			req.battle_data = new BattleStartData();
			req.battle_data.deck_no = deck_no;
			req.battle_data.helper_data = helper;

			return PostRequest<JALLELIX.Api.Response.BattleStart>(path, req);
		}

		/// <summary>
		/// バトル終了
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.BattleClear> EndBattle(int stage_id, JALLELIX.Api.Request.BattleClearData data)
		{
			string path = string.Format(END_BATTLE, stage_id);

			BattleClear req = new BattleClear();
			req.clear_data = data;
			// req.clear_data is the caller's own object, so the hash is written back into it. The
			// hash is computed before battle_hash is set and never reads that field.
			req.clear_data.battle_hash = CreateBattleHath(data);

			return PostRequest<JALLELIX.Api.Response.BattleClear>(path, req);
		}

		/// <summary>
		/// バトルの中断
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.BattleRetire> RetireBattle(int stage_id, int wave_no)
		{
			string path = string.Format(RETIRE_BATTLE, stage_id);

			BattleRetire req = new BattleRetire();
			req.wave_no = wave_no;

			return PostRequest<JALLELIX.Api.Response.BattleRetire>(path, req);
		}

		/// <summary>
		/// バトルの再挑戦
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserPoint> ContinueBattle(int stage_id)
		{
			string path = string.Format(CONTINUE_BATTLE, stage_id);

			return PostRequest<JALLELIX.Api.Response.UserPoint>(path);
		}

		/// <summary>
		/// バトルの再開
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.BattleStart> ResumeBattle()
		{
			return GetRequest<JALLELIX.Api.Response.BattleStart>(RESUME_BATTLE);
		}

		/// <summary>
		/// Joins a fixed prefix and five statistics, two of them array sums, with no separators.
		/// Example: perfect 3, touch [1,2], max 500, pins 10, members [100,200] gives
		/// "JALLELIX3350010300". Both arrays must be non-null, since Enumerable.Sum throws on null.
		/// </summary>
		string CreateBattleHath(JALLELIX.Api.Request.BattleClearData data)
		{
			string planeStr = "JALLELIX";
			planeStr += ((int)data.perfect_shot_count).ToString();
			planeStr += data.touch_skill_counts.Sum().ToString();
			planeStr += ((int)data.max_damage).ToString();
			planeStr += ((int)data.fall_pin_count).ToString();
			planeStr += data.member_max_damages.Sum().ToString();
			return SHA256(planeStr, "YOUR_BATTLE_HASH_KEY");
		}
		
		/// <summary>
		/// Computes HMAC-SHA256 of the UTF-8 text under the UTF-8 key and renders the 32-byte
		/// digest as a 64-character lowercase hex string.
		/// </summary>
		private string SHA256(string planeStr, string key)
		{
			UTF8Encoding utf8 = new UTF8Encoding();
			byte[] planeBytes = utf8.GetBytes(planeStr);
			byte[] keyBytes = utf8.GetBytes(key);
			//HMACの作成
			HMACSHA256 hmacSHA256 = new HMACSHA256(keyBytes);
			byte[] hmacBytes = hmacSHA256.ComputeHash(planeBytes);
			
			string hmacString = string.Empty;
			foreach(var b in hmacBytes) 
			{
				// x2 writes each byte as two lowercase hex digits, so 10 becomes "0a".
				hmacString += string.Format("{0,0:x2}", b);
			}
			
            return hmacString;
        }
    }
}
