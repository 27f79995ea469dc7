/*
 * Fills the friend count label once at start, using the label's own text as a format string with
 * the current friend count as {0} and the friend maximum as {1}, e.g. "{0}/{1}" with 12 of 30
 * shows "12/30"; both values are 0 without player data.
 */
using UnityEngine;

namespace JALLELIX
{
	public class FriendSearchController : JallelixBehaviour
	{
		// state.
		private enum STATE
		{
			Disable = 0,
			Enable,
		};

		// ui label
		[SerializeField]
		private UILabel m_FriendNumLabel = null;

		private string m_default_friend_num_text = string.Empty;

		protected override void Awake ()
		{
			base.Awake();
		}
		
		protected override void Start ()
		{
			base.Start();

			GameManager game_mng = SingletonMonoBehaviour<GameManager>.Instance;
			JALLELIX.Data.Player player_data = null;

			int cur_friend_num = 0;
			int friend_max	   = 0;

			if(game_mng != null) {
				player_data = game_mng.Player;
			}
			if(player_data != null) {
				cur_friend_num = player_data.CurrentFirendNum;
				friend_max = player_data.FriendMax;
			}
			
			if(m_FriendNumLabel != null) {
				m_default_friend_num_text = m_FriendNumLabel.text;
				m_FriendNumLabel.text = string.Format(m_default_friend_num_text,cur_friend_num,friend_max);
			}
		}

		public void SetEnable( bool flg )
		{
		}
	}
}
