// Stand-in for the Tapjoy ad SDK plugin: init does nothing; no ads are shown.
public static class TapjoyConnect
{
	public static void init(string appId, string secretKey) { }
}
