// Stand-in for the Tapjoy ad SDK plugin: init only keeps the ids it was given; no ads are shown.
public static class TapjoyConnect
{
	public static string AppId { get; private set; }
	public static string SecretKey { get; private set; }

	public static void init(string appId, string secretKey)
	{
		AppId = appId;
		SecretKey = secretKey;
	}
}
