/*
 * Loads the prefabs each view needs from Resources, one asynchronous request at a time, and tracks
 * which view is current. StartLoad picks a view's path list from loadData. Each Update then either
 * starts the next path or polls the running request, caching finished assets in loadedRes for
 * GetObject. When every step is done, AllLoaded rotates lastView, curView and nextView and, after
 * a view-dependent delay, broadcasts Msg_LoadDone through MSGCenter. Start runs Init and then
 * loads the 'start' view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LoadingManager:BaseAllSceneSingleton<LoadingManager>{

	/// <summary>
	/// Maps a view name to its ordered resource paths. Init fills five keys, and a name that is not
	/// present makes StartLoad throw KeyNotFoundException.
	/// </summary>
	public  Dictionary<string,List<string>> loadData=new Dictionary<string,List<string>>();
	/// <summary>
	/// Holds assets keyed by the exact path string they were requested with. LoadSingle skips paths
	/// already present, so a path shared by several views loads only once.
	/// </summary>
	Dictionary<string,UnityEngine.Object> loadedRes=new Dictionary<string,UnityEngine.Object>();
	/// <summary>
	/// Index of the step last started. At -1 nothing has started, so the first Update step moves it
	/// to 0.
	/// </summary>
	int loadIndex=-1;
	/// <summary>
	/// Step count for nextView, including the three extra steps added for 'game'.
	/// </summary>
	int resNum;
	bool startLoad;
	string loadName=string.Empty;
	ResourceRequest req;
	public string lastView{
		get;
		set;
	}
	public string curView{
		get;
		set;
	}
	public string nextView{
		get;
		set;
	}

	public bool CurResLoaded{
		get;
		private set;
	}
	public float CurResLoadPercent{
		get;
		private set;
	}
	public void Init(){
		lastView=string.Empty;
		curView="loading";
		nextView=string.Empty;
		InitGameView ();
		InitStartView ();
		InitMapView ();
		InitShopView ();
		InitPvpView ();
	}

    void InitPvpView(){
        List<string> vec = new List<string>();
        vec.Add("prefab/bow/bow_1");
		vec.Add("prefab/bow/bow_2");
		vec.Add("prefab/bow/bow_3");
		vec.Add("prefab/bow/bow_4");

		vec.Add("prefab/arrow/jian_1");
		vec.Add("prefab/arrow/jian_2");
		vec.Add("prefab/arrow/jian_3");
		vec.Add("prefab/arrow/jian_4");
		vec.Add("prefab/arrow/jian_5");
		vec.Add("prefab/arrow/jian_6");
		vec.Add("prefab/arrow/arrow_1");
		vec.Add("prefab/arrow/arrow_2");
		vec.Add("prefab/arrow/arrow_3");
		vec.Add("prefab/arrow/arrow_4");
		vec.Add("prefab/arrow/arrow_5");
		vec.Add("prefab/arrow/arrow_6");

		vec.Add ("prefab/cj/scene_pvp");



		vec.Add("prefab/ui/gamePanelPVP");
        vec.Add("prefab/ui/pvpPanel");
        vec.Add("prefab/ui/pvpReadyPanel");
        vec.Add("prefab/ui/pvpMatchPanel");

		loadData ["pvp"] = vec;
    }

	void InitGameView(){
		List<string> vec = new List<string>();
		vec.Add ("prefab/hero/GG");
		vec.Add("prefab/hero/S_nan");
		vec.Add("prefab/hero/S_nv");
		vec.Add ("prefab/ui/winPanel");
		vec.Add ("prefab/ui/losePanel");

		vec.Add ("prefab/ui/winPanel1");
		vec.Add ("prefab/ui/losePanel1");

		vec.Add ("prefab/ui/stageInfoPanel");
		vec.Add ("prefab/ui/gamePanel");
		vec.Add ("prefab/ui/pausePanel");
		vec.Add ("prefab/ui/pausePanel1");
		vec.Add ("prefab/ui/revivePanel");
		vec.Add ("prefab/ui/earnPanel");
		vec.Add ("prefab/ui/bowRangePanel");
		vec.Add ("prefab/ui/tip");
		vec.Add ("prefab/ui/complete");
		vec.Add ("prefab/ui/ratePanel");
		vec.Add ("prefab/ui/guide");

        vec.Add("prefab/ui/gamePanelPVP");
        vec.Add("prefab/ui/pvpOverPanel");
        vec.Add ("prefab/wall/wall");
		vec.Add ("prefab/arrow/tuowei0");
		vec.Add ("prefab/arrow/tuowei1");
		vec.Add ("prefab/arrow/tuowei2");
		vec.Add ("prefab/arrow/tuowei3");
		vec.Add ("prefab/jianba/jianba_anim_1");
		vec.Add ("prefab/jianba/jianba_anim_2");
		vec.Add ("prefab/jianba/jianba_anim_3");
		vec.Add ("prefab/jianba/jianba_anim_4");
		vec.Add ("prefab/jianba/jianba_anim_5");
		loadData ["game"] = vec;
	}


	void InitShopView(){
		List<string> vec = new List<string>();

		vec.Add ("prefab/bow/bow_1");
		vec.Add ("prefab/bow/bow_2");
		vec.Add ("prefab/bow/bow_3");
		vec.Add ("prefab/bow/bow_4");

		vec.Add ("prefab/arrow/jian_1");
		vec.Add ("prefab/arrow/jian_2");
		vec.Add ("prefab/arrow/jian_3");
		vec.Add ("prefab/arrow/jian_4");
		vec.Add ("prefab/arrow/jian_5");
		vec.Add ("prefab/arrow/jian_6");



		vec.Add ("prefab/arrow/arrow_1");
		vec.Add ("prefab/arrow/arrow_2");
		vec.Add ("prefab/arrow/arrow_3");
		vec.Add ("prefab/arrow/arrow_4");
		vec.Add ("prefab/arrow/arrow_5");
		vec.Add ("prefab/arrow/arrow_6");

		vec.Add ("prefab/hero/nan");
		vec.Add ("prefab/hero/nv");

		vec.Add ("prefab/ui/shopPanel");
		vec.Add ("prefab/ui/shopeffect");

		loadData ["shop"] = vec;
	}

	void InitStartView(){
		List<string> vec = new List<string>();
		vec.Add ("prefab/cj/scene-3");
		vec.Add("prefab/hero/ready_nan");
		vec.Add("prefab/hero/ready_nv");
		vec.Add ("prefab/ui/startPanel");
		vec.Add ("prefab/ui/dailyPanel");
		vec.Add ("prefab/ui/buySurePanel");
		vec.Add ("prefab/ui/missionPanel");
		vec.Add ("prefab/ui/coinNotEnoughPanel");
		loadData ["start"] = vec;
	}

	void InitMapView(){
		List<string> vec = new List<string>();
		vec.Add ("prefab/bow/bow_1");
		vec.Add ("prefab/bow/bow_2");
		vec.Add ("prefab/bow/bow_3");
		vec.Add ("prefab/bow/bow_4");

		vec.Add ("prefab/arrow/jian_1");
		vec.Add ("prefab/arrow/jian_2");
		vec.Add ("prefab/arrow/jian_3");
		vec.Add ("prefab/arrow/jian_4");
		vec.Add ("prefab/arrow/jian_5");
		vec.Add ("prefab/arrow/jian_6");


		vec.Add ("prefab/arrow/arrow_1");
		vec.Add ("prefab/arrow/arrow_2");
		vec.Add ("prefab/arrow/arrow_3");
		vec.Add ("prefab/arrow/arrow_4");
		vec.Add ("prefab/arrow/arrow_5");
		vec.Add ("prefab/arrow/arrow_6");
		
		vec.Add ("prefab/cj/scene-1");
		vec.Add ("prefab/cj/scene-2");
		vec.Add ("prefab/cj/scene-4");

		vec.Add ("prefab/ui/giftPanel");
		vec.Add ("prefab/ui/bigMapPanel");
		vec.Add ("prefab/ui/stageSelect");
		vec.Add ("prefab/ui/mapSelect");
		vec.Add ("prefab/ui/singleMap");
		vec.Add ("prefab/ui/stageButton");
		loadData ["map"] = vec;
	}

	/// <summary>
	/// The 'game' list holds 30 paths, so this returns 33. Steps 0 to 29 come from the list, and
	/// the last three are the paths that Update picks at run time.
	/// </summary>
	public int GetLoadresNum(string view){
		
		int i = 0;
		i += loadData [view].Count;
		if (view == "game") {
			i += 3;
		}
		return i;
	}
	/// <summary>
	/// Returns null for a path that has not been loaded yet, and also for a finished load whose
	/// asset was null.
	/// </summary>
	public UnityEngine.Object GetObject(string s){
		if (loadedRes.ContainsKey (s)) {
			return loadedRes [s];
		} else {
			return null;
		}
	}

	public ResourceRequest LoadAsync(string s){
		return Resources.LoadAsync (s);
	}
	public UnityEngine.Object Load(string s){
		return Resources.Load (s);
	}

	/// <summary>
	/// Setting CurResLoaded and resetting loadIndex to -1 makes the next Update start step 0
	/// instead of polling req.
	/// </summary>
	public void StartLoad(string nextViewName){

		nextView=nextViewName;
		startLoad=true;
		CurResLoaded=true;
		CurResLoadPercent=1;
		loadIndex=-1;
		resNum=GetLoadresNum(nextView);
	}

	/// <summary>
	/// Clears startLoad so Update goes idle, then shifts the views. For example, loading 'shop'
	/// from 'map' leaves lastView 'map' and curView 'shop'.
	/// </summary>
	public void AllLoaded(){

		startLoad=false;
		lastView=curView;
		curView=nextView;
		nextView=string.Empty;
		CurResLoaded=true;
		CurResLoadPercent=1;
		loadIndex=-1;
		req=null;
		StartCoroutine (LoadComplete ());

	}
		


	public IEnumerator LoadComplete(){
		yield return new WaitForSeconds (0.1f);
		// The branches are checked in order, so leaving 'game' for 'shop' waits 0.1 + 1.8 = 1.9 s,
		// not 1.6 s. A switch that matches no branch waits only 0.1 s.
		if (curView == "game" || lastView=="game") {
			yield return new WaitForSeconds (1.8f);
		} else if(curView=="shop"){
			yield return new WaitForSeconds (1.5f);
		}else if(lastView=="map"){
			yield return new WaitForSeconds (1f);
		}
		
		MSGCenter.GetInstance().RunListener("Msg_LoadDone",null);
	}


	public void UnLoadLastViewRes(){
	}




	/// <summary>
	/// An empty or already cached path is marked done at once with req left null, so the next
	/// Update simply advances. Otherwise an async request starts, and CurResLoaded stays false
	/// until polling sees isDone.
	/// </summary>
	void LoadSingle(string res){
		req = null;
		if (res == string.Empty || loadedRes.ContainsKey (res)) {
			CurResLoadPercent = 1;
			CurResLoaded=true;
			return;
		}
		req = LoadAsync (res);
		CurResLoadPercent = req.progress;
		CurResLoaded = false;


	}

	public void Start(){
		Init ();
		StartLoad ("start");
	}

	/// <summary>
	/// Performs at most one step per frame: it starts one load once the previous one has finished,
	/// or else copies the progress and checks for completion.
	/// </summary>
	public void Update(){
		if (startLoad && nextView != string.Empty) {
			if(CurResLoaded){
				//开始新加载
				if (nextView == "game") {
					// The end check comes first. With resNum 33 the list covers loadIndex 0 to 29,
					// then steps 30, 31 and 32 load GameConfig.SelectCJ, the equipped arrow and
					// GameConfig.JianBa.
					if (loadIndex + 1 == resNum) {
						AllLoaded ();
					}else if( loadIndex+1==resNum-3){
						loadIndex++;
						loadName=GameConfig.GetInstance().SelectCJ;
						LoadSingle (loadName);
					}else if( loadIndex+1==resNum-2){
						loadIndex++;
						// For example, equipped arrow 3 gives 'prefab/arrow/arrow_3'.
						loadName="prefab/arrow/arrow_"+UserData.GetInstance().GetEquipArrow().ToString();
						LoadSingle (loadName);
					}else if( loadIndex+1==resNum-1){
						loadIndex++;
						loadName=GameConfig.GetInstance().JianBa;
						LoadSingle (loadName);
					}else {
						loadIndex++;
						loadName=loadData [nextView] [loadIndex];
						LoadSingle (loadName);
					}


				} else if (loadIndex + 1 == resNum) {
					AllLoaded ();
				} else {
					loadIndex++;
					loadName=loadData [nextView] [loadIndex];
					LoadSingle (loadName);
				}
			}else{
				//检查是否加载完毕
				CurResLoadPercent = req.progress;
				if(req.isDone){
					// Stored under loadName, the path handed to LoadSingle, which is the key
					// GetObject expects.
					loadedRes [loadName] = req.asset;
					CurResLoaded=true;
				}
			}

	
		}
	}







}
