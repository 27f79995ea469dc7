// Stand-in for the Partytrack SDK: records the calls made to it (app id and key, events, payments); sends nothing.
using System.Collections.Generic;

public static class Partytrack
{
	public static int AppId;
	public static string AppKey;
	public static bool Started;
	public static readonly List<int> Events = new List<int>();
	public static readonly List<(string name, int quantity, string currency, double price)> Payments = new List<(string, int, string, double)>();

	public static void start(int appId, string appKey)
	{
		AppId = appId;
		AppKey = appKey;
		Started = true;
	}

	public static void sendEvent(int eventId)
	{
		Events.Add(eventId);
	}

	public static void sendPayment(string itemName, int quantity, string currency, double price)
	{
		Payments.Add((itemName, quantity, currency, price));
	}
}
