// Stand-in for the GoogleIAB billing plug-in: it sells nothing and answers unpaid; unbindService ends the connection.
public static class GoogleIAB
{
	public static bool isBound { get; private set; } = true;

	public static void unbindService()
	{
		isBound = false;
		UnityEngine.Debug.Log("GoogleIAB: unbindService");
	}
}
