/// <summary>
/// Small helpers shared by the panels.
/// </summary>
public class UtilFunction
{
	/// <summary>
	/// Seconds as "hh:mm:ss", e.g. 3725 gives "01:02:05".
	/// </summary>
	public static string ConvertToTimeStr(int seconds){
		return string.Format ("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}
}
