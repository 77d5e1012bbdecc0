/*
 * Routes ad, rating, exit and level-analytics calls to native code according to the platform. On
 * Android each call fetches the current activity from com.unity3d.player.UnityPlayer and invokes a
 * named static Java method, disposing both JNI handles afterwards. On iPhone it sends a numeric
 * command and an optional JSON string through MetaUnity, or calls CppBridge. On any other
 * platform, such as the editor, the platform-dispatching methods do nothing and the availability
 * checks return false. On iPhone, availability answers come from flags held by IOSAdManager.
 */
using UnityEngine;
public class SDKManager:MonoBehaviour{

	//ua参数
	public static int pauseNum=0;//暂停
	public static int overNum=0;//失败
	public static int winNUm=0;//胜利

	public static int RemoveAD;

	/// <summary>
	/// Every dispatching method compares these with Application.platform, and only these two values
	/// select a native path.
	/// </summary>
	static RuntimePlatform plat = RuntimePlatform.Android;
	static RuntimePlatform  platIOS = RuntimePlatform.IPhonePlayer;
	static SDKManager _instance;
	/// <summary>
	/// Creates a persistent GameObject named 'sdkmanager' on the first call and runs Init once. The
	/// static methods don't need this instance, but PlayVedioCallBack is an instance method.
	/// </summary>
	public static SDKManager GetInstance(){
		if (_instance == null) {
			GameObject sdkmgr = new GameObject ();
			_instance = sdkmgr.AddComponent<SDKManager>();
			sdkmgr.name = "sdkmanager";

			DontDestroyOnLoad (sdkmgr);
			_instance.Init ();
		}
		return _instance;
	}
	public void Init(){

	}
	//--------------------SDK----------------------------
	public static void Comment(){

		if (Application.platform == plat) {
			// CallStatic on the activity object invokes a static method of the activity's class,
			// and the using blocks release both JNI references once the call returns.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("commentApp");
			}
		}else if(Application.platform == platIOS){
			CppBridge.GoToRate ();
		}
	}
	//banner
	public static void ShowBanner(){

		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("showBanner");
			}
		}else if(Application.platform == platIOS){
			// On iPhone, banner commands carry an empty payload.
			MetaUnity.invokeMeta (1, string.Empty);
		}
	}
	public static void HideBanner(){

		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("hideBanner");
			}
		}else if(Application.platform == platIOS){
			MetaUnity.invokeMeta (2, string.Empty);
		}
	}

	/// <summary>
	/// Android reports true only when the Java side returns exactly 1. On iPhone a request is sent,
	/// and the IOSAdManager flag is returned as it stands at that moment.
	/// </summary>
	public static bool IsGiftAvilable(){
		
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				int a = jo.CallStatic<int> ("isGiftAdAvailable");
				if (a == 1) {
					return true;
				}
			}
		}else if(Application.platform == platIOS){
			MetaUnity.invokeMeta (1048580, "{\"page\":\"main\"}");
			return IOSAdManager.GetInstance().hasGiftAd;

		}
		return false;
	}

	public static void ShowGiftAd(){

		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("showGiftAd");
			}
		}else if(Application.platform == platIOS){
			MetaUnity.invokeMeta (1048581, "{\"page\":\"main\"}");

		}
	}

	//退出游戏
	public static void Exit(){

		// Android calls openQuitAlert, iPhone calls Application.Quit at once, and other platforms
		// ignore the call, so pressing back with no panel open does nothing in the editor.
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("openQuitAlert");
			}
		}else if(Application.platform == platIOS){
			Application.Quit ();
		}

	}
	public static void ShowFullScreenAdPause(){

		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("ShowFullScreenAdPause");
			}
		}else if(Application.platform == platIOS){
			// The three full-screen methods share one iPhone command and differ only in the page
			// value: pause, success or fail.
			string a = "{\"page\":\"pause\"}";
			MetaUnity.invokeMeta (1048578, a);
		}


	}
	public static void ShowFullScreenAdWin(){

		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("ShowFullScreenAdWin");
			}
		}else if(Application.platform == platIOS){
			string a = "{\"page\":\"success\"}";
			MetaUnity.invokeMeta (1048578, a);
		}

	}
	public static void ShowFullScreenAdFail(){

		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("ShowFullScreenAdFail");
			}
		}else if(Application.platform == platIOS){
			string a = "{\"page\":\"fail\"}";
			MetaUnity.invokeMeta (1048578, a);

		}
	}

	//--------------------激励视频------------------------
	public static bool IsVedioAble(){
		// Follows the same pattern as IsGiftAvilable: Android needs a return of 1, and iPhone
		// returns IOSAdManager.hasVideo after sending its request.
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				int a = jo.CallStatic<int>("canPlayVideo");
				if(a==1){
					return true;
				}
			}
		}else if(Application.platform == platIOS){
			MetaUnity.invokeMeta (2097153, string.Empty);
			return IOSAdManager.GetInstance().hasVideo;

		}


		return false;
	}


	public static void PlayVedio(){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("playVideo");
			}
		}else if(Application.platform == platIOS){
			MetaUnity.invokeMeta (2097154, string.Empty);
		}
	}

	//--------------------原生广告------------------------
	public static bool IsNativeAble(){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				int a = jo.CallStatic<int>("canPlayNativeAd");
				if(a==1){
					return true;
				}
			}
		}else if(Application.platform == platIOS){
			string s = string.Empty;

			MetaUnity.invokeMeta (3145729, s );
				
			return IOSAdManager.GetInstance().hasNative;
		}
		return false;
	}
	public static void PlayNative(int w,int h,int x,int y){

		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("playNativeAd",w, h, x, y);
			}
		}else if(Application.platform == platIOS){
			// Position and size are sent as quoted strings. For example, w=933, h=576, x=73, y=351
			// gives {"x":"73", "y":"351","width":"933", "height":"576"}.
			string a = "{\"x\":\""+x.ToString()+"\", \"y\":\""+y.ToString()+"\",\"width\":\""+w.ToString()+"\", \"height\":\""+h.ToString()+"\"}";
			MetaUnity.invokeMeta (3145730, a );





		}
	}
	public static void HideNative(){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("hideNative");
			}
		}else if(Application.platform == platIOS){
			// The iPhone payload here is a single space, not an empty string.
			MetaUnity.invokeMeta (3145731, " " );
		}
	}
	public static bool GetNativeWithBanner(){
		return false;
	}
	public static bool GetNativeWithNgs(){
		return true;
	}

	/// <summary>
	/// Broadcasts Msg_VideoSuccess on every platform; the string argument is not read.
	/// </summary>
	public void PlayVedioCallBack(string s){

		MSGCenter.GetInstance().RunListener ("Msg_VideoSuccess",null);
	}



	/// <summary>
	/// Returns early when no native ad is ready. GetNativeWithBanner returns false, so the banner
	/// is always hidden here before the native ad is placed.
	/// </summary>
	public static void ShowLoadingAD(){
		bool able = IsNativeAble ();
		if (able == false) {
			return;
		}

		if (GetNativeWithBanner () == true) {
			ShowBanner ();
		}else{
			HideBanner ();
		}

		// Sizes are fractions of the screen truncated to ints. On a 1080x1920 screen,
		// w=(int)933.12=933, h=576, x=(int)73.44=73 and y=(int)351.36=351.
		PlayNative ((int)(0.864f*Screen.width), (int)(0.3f*Screen.height), (int)(0.068f*Screen.width), (int)(0.183f*Screen.height));


	}

	public static void ShowPopNative(){
		// Unlike ShowLoadingAD, this skips the availability check. Truncation matters here: on
		// 1080x1920 the width 0.9259*1080=999.97 becomes 999, and x=41.99 becomes 41.
		PlayNative((int)(0.9259f*Screen.width), (int)(0.353f*Screen.height), (int)(0.03888f*Screen.width), (int)(0.39635f*Screen.height));
	}
	public static void ShowWinNative(){
		PlayNative((int)(0.8333f*Screen.width), (int)(0.3177f*Screen.height), (int)(0.085f*Screen.width), (int)(0.35729f*Screen.height));
	}
	//--------------------友盟统计1--------------------------

	public static void StartLevel(string level){
		// On iPhone this overload does nothing, while FinishLevel and FailLevel forward to
		// CppBridge.
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("UmengStartLevel",level);
			}
		}else if(Application.platform == platIOS){
		}




	}
	public static void FinishLevel(string level){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("UmengFinishLevel",level);
			}
		}else if(Application.platform == platIOS){
			CppBridge.FinishLevel (level);
		}
	}
	public static void FailLevel(string level){
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("UmengFailLevel",level);
			}
		}else if(Application.platform == platIOS){
			CppBridge.FailLevel (level);
		}
	}
	public static void LevelStar(int l,int s){
		// D3 pads to at least three digits without cutting any: 7 gives 'Level_007' and 1234 gives
		// 'Level_1234'. The star count is sent as text.
		string levelName = string.Format ("Level_{0:D3}", l);
		string star = s.ToString ();
		if (Application.platform == plat) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.CallStatic ("LevelStar",levelName, star);
			}
		}else if(Application.platform == platIOS){
			CppBridge.LevelStar (levelName, star);
		}
	}







	//--------------------友盟统计2--------------------------

	public static void StartLevel(int level){
		
		string s;
		// Builds the name for the string overload: 5 gives 'Level_005', 42 gives 'Level_042' and
		// 1500 gives 'Level_1500'. Since D3 never shortens a number, both branches produce the
		// same text from 1000 up.
		if (level >= 1000) {
			s = "Level_" + level;
		} else {
			s = "Level_" + string.Format("{0:D3}", level);
		}



		StartLevel (s);
	}
	public static void FinishLevel(int level){
		string s;
		if (level >= 1000) {
			s = "Level_" + level;
		} else {
			s = "Level_" + string.Format("{0:D3}", level);
		}
		FinishLevel (s );
	}
	public static void FailLevel(int level){
		string s;
		if (level >= 1000) {
			s = "Level_" + level;
		} else {
			s = "Level_" + string.Format("{0:D3}", level);
		}
		FailLevel (s );
	}

}
