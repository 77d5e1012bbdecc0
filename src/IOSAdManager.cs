/// <summary>
/// Receiver of the iOS side's answers to SDKManager's ad availability queries; the flags keep the
/// last answer.
/// </summary>
public class IOSAdManager : BaseAllSceneSingleton<IOSAdManager> {

	public bool hasGiftAd;
	public bool hasVideo;
	public bool hasNative;
}
