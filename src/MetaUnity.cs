using System.Runtime.InteropServices;

/// <summary>
/// The iOS ad SDK's entry: code is category &lt;&lt; 20 | action, json the call's arguments; called
/// only on IPhonePlayer.
/// </summary>
public static class MetaUnity
{
	[DllImport("__Internal")]
	public static extern void invokeMeta(int code, string json);
}
