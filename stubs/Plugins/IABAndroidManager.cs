// Stand-in for the Android in-app billing plugin (answers side): the object IABAndroid.init creates;
// its Update raises the queued billing answers, on a frame after the one the request was made in.
using System;
using System.Collections.Generic;

public class IABAndroidManager : UnityEngine.MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
#pragma warning disable CS0067	// never raised: no user of the stand-in cancels a purchase
	public static event Action<string> purchaseCancelledEvent;
#pragma warning restore CS0067
	public static event Action<string> purchaseFailedEvent;

	// The manager made by the latest init; an older one (from an earlier run) stays idle.
	static IABAndroidManager s_Current;
	// Updates of the current manager so far; an answer waits until one full frame has passed.
	static int s_Updates;
	static readonly List<(int QueuedAt, Action Raise)> s_Answers = new List<(int QueuedAt, Action Raise)>();

	internal static void Attach(IABAndroidManager manager)
	{
		s_Current = manager;
		s_Updates = 0;
		s_Answers.Clear();
	}

	internal static void QueueBillingSupported(bool supported)
	{
		s_Answers.Add((s_Updates, delegate
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent(supported);
		}));
	}

	internal static void QueuePurchaseSucceeded(string productId)
	{
		s_Answers.Add((s_Updates, delegate
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(productId);
		}));
	}

	internal static void QueuePurchaseFailed(string productId)
	{
		s_Answers.Add((s_Updates, delegate
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(productId);
		}));
	}

	void Update()
	{
		if (!ReferenceEquals(this, s_Current))
			return;

		s_Updates++;

		// Due: queued before the previous Update of this manager, so never in the request's own frame.
		List<Action> due = new List<Action>();
		for (int i = 0; i < s_Answers.Count; )
		{
			if (s_Answers[i].QueuedAt < s_Updates - 1)
			{
				due.Add(s_Answers[i].Raise);
				s_Answers.RemoveAt(i);
			}
			else
				i++;
		}

		foreach (Action raise in due)
			raise();
	}
}
