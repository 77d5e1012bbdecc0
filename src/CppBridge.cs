using System.Runtime.InteropServices;

/// <summary>
/// iOS natives for rating and level statistics; called only on IPhonePlayer.
/// </summary>
public static class CppBridge
{
	[DllImport("__Internal")]
	public static extern void GoToRate();

	[DllImport("__Internal")]
	public static extern void FinishLevel(string level);

	[DllImport("__Internal")]
	public static extern void FailLevel(string level);

	[DllImport("__Internal")]
	public static extern void LevelStar(string level, string star);
}
