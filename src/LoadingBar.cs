/*
 * Shows one spinning loading panel, created from the panel/loadingbar resource and tracked through
 * the static instance, which the view overloads create or tear down. While it is shown, Update
 * turns the image 30 degrees every 0.05 seconds and closes the panel after limit_time seconds, or
 * after 20 seconds with a network error popup.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour {
	public UIPanel panel;
	public PackedSprite img;
	public float limit_time;
	
	public static LoadingBar instance = null;
	
	public static void view(bool isflag)
	{
		if (isflag) {
			// A second request while a panel is showing is ignored, so only one panel exists.
			if(instance != null) return ;
			
			GameObject go = (GameObject)Instantiate (Resources.Load ("panel/loadingbar"));
			instance = go.transform.Find("script").GetComponent<LoadingBar>();
			
			instance.panel.BringIn();
		} 
		else {
			if(instance != null) {
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}
	
	public static void view(float time_close)
	{
		if(instance != null) return ;
		
		GameObject go = (GameObject)Instantiate (Resources.Load ("panel/loadingbar"));
		instance = go.transform.Find("script").GetComponent<LoadingBar>();
		instance.limit_time = time_close;
		instance.panel.BringIn();
	}
	
	public static void view(float time_close,Transform t_target)
	{
		if(instance != null) return ;
		
		GameObject go = (GameObject)Instantiate (Resources.Load ("panel/loadingbar"));
		instance = go.transform.Find("script").GetComponent<LoadingBar>();
		instance.limit_time = time_close;
		
		go.transform.parent = t_target;
		instance.panel.BringIn();
	}
	
	private float rate;
	private float time_scroll;
	void Update()
	{
		if(instance == null) return ;
		
		time_scroll += Time.deltaTime;
		rate += Time.deltaTime;
		
		if(rate < 0.05f) return;
		
		img.transform.Rotate(0,0,-30);
		rate = 0;
		
		if(time_scroll > 20)
		{
			UI_Popup.view(Constant.POPUP_OK,"-INFO-",Language.getStr("network error"));
			LoadingBar.view(false);
		}
		
		// A limit_time of zero means no custom limit, so only the 20-second check applies.
		if(limit_time != 0 && time_scroll > limit_time) LoadingBar.view(false);
	}
}
