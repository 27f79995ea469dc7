namespace JALLELIX.Api
{
	/// <summary>
	/// Values shared by the friend screens: the string keys they show (each names the key of
	/// JallelixStringList's table for the category it is read from) and the friend_status values.
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// Common-category keys, and the Info-category titles passed to CommonMenu.SetTitleLabel.
		/// </summary>
		public enum DISPTXT_COMMON
		{
			REJECT = JallelixStringList.Common.FRIEND_DIALOG_TITLE_CONFIRM,
			FRIEND_NONE = JallelixStringList.Common.FRIEND_LIST_NONE,
			CONFIRM_NONE = JallelixStringList.Common.FRIEND_CONFIRM_NONE,
			FRIEND = JallelixStringList.Info.FRIEND_LIST_TITLE,
			PROP_RECOVER = JallelixStringList.Info.FRIEND_APPLICATION_TITLE,
		}

		/// <summary>
		/// Popup-category keys.
		/// </summary>
		public enum DISPTXT_POPUP
		{
			FRIEND = JallelixStringList.Popup.FRIEND_APPLICATION_CAPTION,
			FRIEND_NONE = JallelixStringList.Popup.FRIEND_APPLICATION_CONTENT,
			MAX_FRIEND = JallelixStringList.Popup.FRIEND_LIMIT_CONTENT,
			ACCEPT_COMPLETE = JallelixStringList.Popup.FRIEND_APPLICATION_CONFIRM_CAPTION,
			CONFIRM_FRIEND = JallelixStringList.Popup.FRIEND_PERMIT_CONFIRMATION_CONTENT,
			ACCEPT_COMPLETE_INFO = JallelixStringList.Popup.FRIEND_PERMIT_CONTENT,
			REJECT_COMPLETE_INFO = JallelixStringList.Popup.FRIEND_DENIAL_CONTENT,
		}

		/// <summary>
		/// Error-category keys.
		/// </summary>
		public enum DISPTXT_ERROR
		{
			CANCEL_TITLE = JallelixStringList.Error.MAINTENANCE_DIALOG_CAPTION,
			CANCEL_INFO = JallelixStringList.Error.EMERGENCY_MAINTENANCE_DIALOG_CONTENT,
		}

		/// <summary>
		/// A friend's friend_status (0 friends, 1 asked by this user, 11 none, as Profile reads
		/// them): 2 is a request waiting for this user's answer.
		/// </summary>
		public enum FRIEND_STAT
		{
			REQ_CONFIRM = 2,
		}
	}
}
