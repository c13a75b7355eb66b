/*
 * Static push-notification facade that forwards initialization, registration, unregistration and
 * key lookup to solvilorAndroidPush.
 */
using UnityEngine;

//모바일 push 클래스
public class SolvilorGCM : MonoBehaviour {

	private static GcmDelegate mGcmDelegate;

	public static void Init(GcmDelegate _delegate,bool debug) {
		solvilorAndroidPush.Init(_delegate,debug);
	}

	public static void Regist( string projectNumber ) {
		solvilorAndroidPush.Regist(projectNumber);
	}
	
	public static void UnRegist() {
		solvilorAndroidPush.UnRegist();
	}

	/// <summary>
	/// Receives the registration id as a string message. A non-null id is also kept in
	/// Constant.GCM_CODE, and then solvilorAndroidPush stores it and notifies the delegate.
	/// </summary>
	public void CBgcmRegist( string  msg ){
		if( msg != null )
		Constant.GCM_CODE = msg;
		solvilorAndroidPush.ReciveRegist(msg);
	}

	public static void CBgcmRegist( byte[] msg ){
	}

	public static string getRegistKey(){
		return solvilorAndroidPush.getRegistKey();
	}
	
}
