// Stand-in for the Android in-app billing plugin (answers side): the object IABAndroid.init creates;
// its Update raises the queued billing answers, on a frame after the one the request was made in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
#pragma warning disable CS0067	// never raised: no user of the stand-in cancels a purchase
	public static event Action<string> purchaseCancelledEvent;
#pragma warning restore CS0067
	public static event Action<string> purchaseFailedEvent;

	static readonly List<KeyValuePair<int, Action>> s_Answers = new List<KeyValuePair<int, Action>>();

	internal static void Clear()
	{
		s_Answers.Clear();
	}

	static void Queue(Action raise)
	{
		s_Answers.Add(new KeyValuePair<int, Action>(Time.frameCount, raise));
	}

	internal static void QueueBillingSupported(bool supported)
	{
		Queue(delegate { if (billingSupportedEvent != null) billingSupportedEvent(supported); });
	}

	internal static void QueuePurchaseSucceeded(string productId)
	{
		Queue(delegate { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); });
	}

	internal static void QueuePurchaseFailed(string productId)
	{
		Queue(delegate { if (purchaseFailedEvent != null) purchaseFailedEvent(productId); });
	}

	void Update()
	{
		List<KeyValuePair<int, Action>> due = s_Answers.FindAll(a => a.Key < Time.frameCount);
		s_Answers.RemoveAll(a => a.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> answer in due)
			answer.Value();
	}
}
