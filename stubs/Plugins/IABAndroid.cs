// Stand-in for the Android in-app billing plugin (calls side): requests are answered later,
// on a following frame, by IABAndroidManager. Billing is supported; every purchase fails (unpaid)
// unless a test has called IABAndroid.testPayNextPurchase().
public static class IABAndroid
{
	static bool s_PayNextPurchase;

	public static void init(string publicKey)
	{
		UnityEngine.GameObject managerObject = new UnityEngine.GameObject("IABAndroidManager");
		managerObject.AddComponent<IABAndroidManager>();
		UnityEngine.Object.DontDestroyOnLoad(managerObject);
		IABAndroidManager.Clear();
	}

	public static void startCheckBillingAvailableRequest()
	{
		IABAndroidManager.QueueBillingSupported(true);
	}

	public static void purchaseProduct(string productId)
	{
		bool paid = s_PayNextPurchase;
		s_PayNextPurchase = false;

		UnityEngine.Debug.Log("IABAndroid.purchaseProduct(" + productId + "): " + (paid ? "paid" : "unpaid"));

		if (paid)
			IABAndroidManager.QueuePurchaseSucceeded(productId);
		else
			IABAndroidManager.QueuePurchaseFailed(productId);
	}

	// Test-only (visible to the Tests assembly alone): the next purchaseProduct succeeds, once.
	internal static void testPayNextPurchase()
	{
		s_PayNextPurchase = true;
	}
}
