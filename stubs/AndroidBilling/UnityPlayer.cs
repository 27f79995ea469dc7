// Stand-in for Unity's Java class com.unity3d.player.UnityPlayer: its currentActivity, which keeps the listener the game sets on it and passes it the results of the screens started for one.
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
