/*
 * Singleton that drives several ad SDKs and rewards the player with a random SP amount. Instance
 * returns an MNG_Ad found in the scene without initializing it, and only an object it creates
 * itself runs the staggered Initialize coroutine. AdColony and AppLovin callbacks set the
 * availability state, the adColony zone and isApplovin, which isRewardVieo and showRewardVideo
 * read; showing a video clears that state. Rewards are reported to a server through an HTTP GET
 * request run in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class MNG_Ad : MonoBehaviour

{
	private const bool LOCALTEST = false;

	public enum AD_TYPE {APPLOVIN,MOBILECORE,NONE,RANDOM};
	private static AD_TYPE currentAd = AD_TYPE.NONE;
	private static MNG_Ad _Instance;
	 
	private static bool IS_DOWNLOAD;

	public static MNG_Ad Instance
	{
		get{ 
			if (_Instance == null) {
				_Instance = FindObjectOfType (typeof(MNG_Ad)) as MNG_Ad;
				if (_Instance == null) {
					GameObject g = new GameObject (typeof(MNG_Ad).ToString ());  
					g.AddComponent (typeof(MNG_Ad));
					_Instance = g.GetComponent("MNG_Ad") as MNG_Ad;
					_Instance.Initialize();
				}
			}
			return _Instance;
		}
	}

	//애드컬로니
	private static string adColony = null;

	private static bool isInitialize = false;
	private static int bannerCount = 0;
	/// <summary>
	/// count and max drive the rotation in showMoreGames; count grows by one on each call.
	/// </summary>
	private static int count = 0,max = 5;

	private static bool bshowAd = false, isLoadedAd = false ;
	private static int adbannerId = 1713033990 ,adCenterId = 1713033991;

	private bool isApplovin;

	void Awake() {
		if(!_Instance)
		DontDestroyOnLoad (this.transform.gameObject);
	}
	void OnApplicationQuit()
	{
		Destroy(this.transform.gameObject);
	}

	/// <summary>
	/// While a singleton is set, disabling destroys this object and clears _Instance, so the next
	/// Instance access builds and initializes a new one.
	/// </summary>
	void OnDisable()
	{
		if (_Instance != null) {
			Destroy (gameObject);
			_Instance = null;
		}
	}

	void OnEnable() {
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("MNG_Ad Start");
	}

	public void Initialize()
	{
		if (!isInitialize) {
			StartCoroutine (_initialize ());
		}
	}
	/// <summary>
	/// The SDKs start in a fixed order, with pauses of 0.5 s and 0.2 s between them; isInitialize
	/// becomes true only after AppLovin has started.
	/// </summary>
	IEnumerator _initialize() {
		/* ADMOB */ loadAdmob(); 

		/* AD-COLONY*/ Initialize_AdColony();
		yield return new WaitForSeconds(0.5f);
		/* MOBILE-CORE*/ Initialize_MobileCore();
		yield return new WaitForSeconds(0.2f);
		Initialize_AppLovin();
		isInitialize = true;
	}
	public void sendAdBonusSP(){
		// With integer arguments the upper bound of Random.Range is excluded, so the bonus is 100
		// to 999 SP.
		int sp = Random.Range(100,1000);
		sendBonusSP(sp);
		UI_Popup.view(UI_Popup.TYPE_INFO,"--INFO--","Thank you ,Recieved SP!");
	}
	public void sendBonusSP ( int sp )
	{
		// The player id and the SP amount are placed in the query string of a GET request to the
		// gift endpoint.
		string url = "http://203.0.113.10/cs/gift_cmd.php?Group=id&Nickname=&Id=" + UserData.instance.my_data.id + "&Guild=&Type=2&Data=" + sp + "&Item=&Why=Of+the+award.&WhyInput=thank+you";
			
		StartCoroutine ( sendSp ( url ) );
	}

	IEnumerator sendSp ( string url )
	{
		WWW www = new WWW ( url );

		// The response is never read; the request is only awaited and then disposed.
		yield return www;

		www.Dispose ();
		www = null;
	}

	public void showWhatsNew(){

	}
	

	public void showLoadingBanners(){
		if (!Constant.CONFIG_SHOW_AD)
						return;
		showAdVideo();
	}
	public void showExitBanner(){
		// With ads off, the app exits at once. Otherwise the exit follows the offer wall, or
		// happens immediately if the wall cannot be shown.
		if (!Constant.CONFIG_SHOW_AD) {
			ExitApp ( string.Empty );
			return;
		}
		showMobileCoreFullBanner (true);
	}
	public void showMoreGames(){
		if (!Constant.CONFIG_SHOW_AD)
			return;
		// Rotates over five calls: turn 0 shows an AppLovin interstitial and turn 3 the MobileCore
		// offer wall, while turns 1, 2 and 4 show nothing. For example, the sixth call has count
		// 5, which is turn 0.
		int turn = count++ % max;
		switch (turn) {
			case 0:
				showAppLovinFullBanner ();
				break;
			case 3:
				showMobileCoreFullBanner (false);
				break;
			default:
				break;
		}
		// Separately from the turn, a roll of 0 or 1 out of 0 to 9 grants bonus SP, a 20% chance.
		int roll = Random.Range(0,10);
		if(roll < 2 )
			sendAdBonusSP();
	}

	public void showAdVideo() {
		// The zone id is cleared after one play, and only OnAdAvailabilityChange sets it again.
		if(adColony != null ){
			Instance.PlayAVideo(adColony);
			adColony = null;
		}
	}
	/// <summary>
	/// True when an AdColony zone is ready or an AppLovin rewarded interstitial has loaded; always
	/// false while ads are off.
	/// </summary>
	public bool isRewardVieo(){
		if (!Constant.CONFIG_SHOW_AD)
			return false;
		if( adColony != null )
			return true;
		if (HasPreloadedInterstitial ())
			return true;
		return false;
	}
	/// <summary>
	/// AdColony is tried first, and its SP bonus arrives later through OnVideoFinished. The
	/// AppLovin path grants the bonus at once and clears isApplovin, so another LOADEDINTER event
	/// is needed before the next AppLovin reward.
	/// </summary>
	public bool showRewardVideo(){
		if( adColony != null ){
			Instance.PlayAVideo(adColony);
			adColony = null;
			return true;
		}

		if ( HasPreloadedInterstitial () ){
			AppLovin.ShowRewardedInterstitial ();
			isApplovin = false;
			sendAdBonusSP();
			return true;
		}
		return false;
	}
	public void loadAdmob(){
		// Loads only while isLoadedAd is false; cbLoadAd sets it on the first non-empty message.
		if( Constant.CONFIG_SHOW_AD && !isLoadedAd){
			AdBannerObserver.load( ( string )Constant.CONFIG_AD[2], string.Empty, 30f, 85, new AdMobDelegate ( cbLoadAd ),0,adbannerId );
		}
	}
	public void cbLoadAd ( string msg ){
		// Null or empty messages are ignored; any other text marks the banner as loaded and passes
		// 4 and adbannerId to SetVisibleAdmobView.
		if(msg != string.Empty && msg != null){
			 isLoadedAd = true;
			Debug.Log("#W- cbLoadAD:"+msg);
			bshowAd = false;
			AdBannerObserver.SetVisibleAdmobView (4, adbannerId);
		}
	}
	public void showAdmobCenter(bool bShow){
	}
	public void showAdMobBanner ( bool bShow, int location = 0 ){
	}

	private void Initialize_AdColony()
	{
		AdColony.OnVideoFinished = new AdColony.VideoFinishedDelegate( OnVideoFinished );
		AdColony.OnAdAvailabilityChange = new AdColony.AdAvailabilityChangeDelegate( OnAdAvailabilityChange );
		AdColony.Configure( "version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", new string[] { "YOUR_ADCOLONY_ZONE_ID" } );
	}


	public void PlayAVideo( string zoneID )
	{
		if( AdColony.IsVideoAvailable( zoneID ) )
		{
			Debug.Log("ADCLONY:Play AdColony Video");
			AdColony.ShowVideoAd( zoneID );
		}
		else
		{
			Debug.Log("ADCLONY:Video Not Available");
		}
	}
	
	private void OnVideoFinished( bool ad_was_shown )
	{
		Debug.Log("ADCLONY:On Video Finished:" + ad_was_shown);
		// SP is sent only when the video was actually shown.
		if(ad_was_shown){
			sendAdBonusSP();
		}
	}
	
	private void OnAdAvailabilityChange( bool available, string zoneId )
	{
		Debug.Log("ADCLONY:OnAdAvailabilityChange:" + available + "," + zoneId);
		// Only a zone becoming available is recorded; a notice that it is unavailable leaves
		// adColony unchanged.
		if( available ) {
			adColony = zoneId;
		}
	}


	///////////////////////Unity Code ///////////////////////
	void Initialize_MobileCore() {
		AdMobileCore.Initialize("YOUR_MOBILECORE_DEV_HASH");
	}

	public void showMobileCoreFullBanner(bool isFinish){
		Debug.Log("#A:MOBILECORE FULL");
	 	// The names MNG_Ad and ExitApp are passed for the offer wall's callback; they match the
	 	// GameObject that Instance creates, which is named after the type. If the wall is not
	 	// shown while exiting, the app quits at once.
	 	bool isMoble = AdMobileCore.ShowOfferWall(isFinish, "MNG_Ad", "ExitApp");
		if(!isMoble && isFinish){
			ExitApp(string.Empty);
		}
	}

	public void showMobileCoreStikee(bool isShow){
		if(isShow){
			AdMobileCore.ShowStikee ();
		}else{
			AdMobileCore.HideStikee ();	
		}
		Debug.Log("#A:MOBILECORE Stikee");
	}

	public void showOpenUrl(string url){
		AdMobileCore.OpenUrl (url, true);
		Debug.Log("#A:MOBILECORE OpenUrl");
	}

	public void ExitApp(string message){
		print ("ExitApp:"+message);	
		UI_Quit.view(false);
		UserData.instance.Quit();
	}

	void Initialize_AppLovin()
	{
		AppLovin.InitializeSdk();
		// Listener events go to the GameObject named MNG_Ad, and onAppLovinEventReceived below
		// handles the event strings LOADEDINTER and LOADFAILED.
		AppLovin.SetUnityAdListener ("MNG_Ad" );
	}

	public void showAppLovinFullBanner()
	{
		AppLovin.ShowInterstitial ();
		Debug.Log ("#A:APPLOVIN FULL");
		// Clears isApplovin, so HasPreloadedInterstitial reports false until another LOADEDINTER
		// event arrives.
		isApplovin = false;
	}

	public void preloadAppLovin(){
		AppLovin.LoadRewardedInterstitial ();
	}


	public bool HasPreloadedInterstitial ()
	{
		return isApplovin;
	}
	private void onAppLovinEventReceived(string ev)
	{
		if(string.Equals(ev, "LOADEDINTER")){
			isApplovin = true;
		}
		// Any other event string leaves isApplovin unchanged.
		if(string.Equals(ev, "LOADFAILED")){
			isApplovin = false;
		}
	}
}
