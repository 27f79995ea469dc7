// Stand-in for Unity's Java class com.unity3d.player.UnityPlayer: its currentActivity, which keeps the listener the game sets on it and passes it the results of the screens started for one; and for the activity's class com.unity.exactivity.ExActivity, which keeps the query of a link that opened the app.
using UnityEngine;

namespace AndroidBilling
{
	public static class UnityPlayer
	{
		public static Activity currentActivity;
	}

	/// <summary>The game's activity (Unity's ExActivity): the listener set on it hears onActivityResult.</summary>
	public class Activity
	{
		readonly object m_ApplicationContext = new object();
		AndroidJavaProxy m_Listener;
		string m_DeepLinkQuery = string.Empty;

		/// <summary>A link to the app was opened from outside: Android hands the activity its intent, and the activity keeps the link's query.</summary>
		public void OpenLink(string url)
		{
			int query = url.IndexOf('?');
			m_DeepLinkQuery = query < 0 ? string.Empty : url.Substring(query + 1);
		}

		/// <summary>The query of the link that opened the app; empty when none.</summary>
		public static string GetDeepLinkQuery()
		{
			return UnityPlayer.currentActivity.m_DeepLinkQuery;
		}

		public static void DeleteDeepLinkQuery()
		{
			UnityPlayer.currentActivity.m_DeepLinkQuery = string.Empty;
		}

		public object getApplicationContext()
		{
			return m_ApplicationContext;
		}

		public void setListener(AndroidJavaProxy listener)
		{
			m_Listener = listener;
		}

		/// <summary>A screen started for a result has ended; Android tells the activity, which tells its listener (no intent data).</summary>
		internal void OnActivityResult(int requestCode, int resultCode)
		{
			if (m_Listener != null)
			{
				m_Listener.GetType().GetMethod("onActivityResult").Invoke(m_Listener, new object[] { requestCode, resultCode, null });
			}
		}
	}
}
