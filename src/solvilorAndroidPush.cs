/*
 * Wraps the native GCMBridge Java class. Init creates it and must run before Regist or UnRegist,
 * which call it directly. The registration key arrives through ReciveRegist, is cached for
 * getRegistKey and is passed on to the delegate given to Init.
 */
using UnityEngine;


public class solvilorAndroidPush {
	private static AndroidJavaClass gcmClass;
	private static GcmDelegate mGcmDelegate;

	private static string RegistKey = string.Empty;

	public static void Init(GcmDelegate _delegate,bool debug) {
		try
		{
			mGcmDelegate = _delegate;
			gcmClass = new AndroidJavaClass ("kr.co.solvilor.gcm.GCMBridge");
			gcmClass.CallStatic("InitGCMBridge",AndroidLib.ACTIVITY,debug);
		}
		catch(System.Exception e) {
			Debug.Log ("set_PushInit e="+e.Message);
		}
	}

	public static void Regist(string projectNumber) { // ANDROID
		Debug.Log("Regist : CallStatic" + AndroidLib.ACTIVITY);
		gcmClass.CallStatic( "Regist", AndroidLib.ACTIVITY, projectNumber );
	}

	public static void UnRegist() { // ANDROID
		gcmClass.CallStatic( "Unregist", AndroidLib.ACTIVITY );
	}

	public static void ReciveRegist( string msg ) {
		Debug.Log ("ReciveRegist : " + msg );
		// A null or empty message keeps the previous key, but it is still passed to the delegate.
		if( msg != null && msg.Length > 0 )
		{
			RegistKey = msg;
		}
		if( mGcmDelegate != null ) {
			mGcmDelegate(msg) ;
		}
	}
	public static void ReciveRegist( byte[] msg){
	}
	public static string getRegistKey(){
		return RegistKey;
	}
}
