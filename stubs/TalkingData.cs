// Stand-in for the TalkingData game analytics SDK: records everything sent in TalkingDataGA.Sent and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TDGAEvent
{
	public string Name;
	public Dictionary<string, object> Params;
}

public static class TalkingDataGA
{
	public static List<TDGAEvent> Sent = new List<TDGAEvent>();
	static readonly string deviceId = Guid.NewGuid().ToString("N");

	public static void OnStart(string appId, string channelId)
	{
		Record("session.start", new Dictionary<string, object> { { "appId", appId }, { "channelId", channelId } });
	}

	public static string GetDeviceId() { return deviceId; }

	public static void OnEnd() { Record("session.end", new Dictionary<string, object>()); }

	public static void OnEvent(string name, Dictionary<string, object> param)
	{
		Record(name, new Dictionary<string, object>(param));
	}

	/// <summary>
	/// Only stores and logs each record, while the real TalkingData SDK sends events and account
	/// data to its service.
	/// </summary>
	internal static void Record(string name, Dictionary<string, object> param)
	{
		Sent.Add(new TDGAEvent { Name = name, Params = param });
		var pairs = new List<string>();
		foreach (var kv in param) pairs.Add(kv.Key + "=" + kv.Value);
		Debug.Log("[TalkingData] " + name + " " + string.Join(", ", pairs));
	}
}

public class TDGAAccount
{
	public string AccountId;

	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Record("account.set", new Dictionary<string, object> { { "account", accountId } });
		return new TDGAAccount { AccountId = accountId };
	}

	public void SetLevel(int level)
	{
		TalkingDataGA.Record("account.level", new Dictionary<string, object> { { "account", AccountId }, { "level", level } });
	}

	public void SetGameServer(string gameServer)
	{
		TalkingDataGA.Record("account.server", new Dictionary<string, object> { { "account", AccountId }, { "server", gameServer } });
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int number, double price)
	{
		TalkingDataGA.Record("item.purchase", new Dictionary<string, object> { { "item", item }, { "number", number }, { "price", price } });
	}

	public static void OnUse(string item, int number)
	{
		TalkingDataGA.Record("item.use", new Dictionary<string, object> { { "item", item }, { "number", number } });
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnReward(double amount, string reason)
	{
		TalkingDataGA.Record("currency.reward", new Dictionary<string, object> { { "amount", amount }, { "reason", reason } });
	}
}
