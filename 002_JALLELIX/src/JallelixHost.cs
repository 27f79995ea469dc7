/*
 * A ScriptableObject asset whose serialized Host value picks, by enum index, the API base address
 * and the web-view address; ApiURL adds "/v1".
 */
using UnityEngine;

namespace JALLELIX
{
	public class JallelixHost : ScriptableObject
	{
		public enum Host
		{
			Master,
		}

		[SerializeField]
		private Host host;

		/// <summary>
		/// Entries must stay in Host enum order, because the enum value is used as the array index.
		/// </summary>
		private static readonly string[] address = new[] {
			"https://api.game.example",
		};

		private static readonly string[] webViewAddress = new[] {
			"https://view.game.example"
		};

		public Host CurrentHost {get{return host;}}
		public string Address {get{return address[(int)CurrentHost];}}
		public string ApiURL {get {return Address + "/v1";}}

		public string WebViewAddress { get { return webViewAddress[(int)CurrentHost]; } }
	}

}
