/*
 * Shows one message panel from the panel/MessageError resource, held in the static instance, which
 * Update closes once time_display counts down past zero. The bool overloads reuse an open panel,
 * replacing its text and resetting the timer to 3 seconds, or destroy it when the flag is false.
 * The string-and-time overload does nothing while a panel is open.
 */
using UnityEngine;

public class MessageError : MonoBehaviour {
	public UIPanel panel;
	public SpriteText txt;
	public string send_msg = string.Empty;
	public float time_display;
	public static MessageError instance = null;
	
	public static void view(bool isflag,string str){
		if (isflag) {
			if(instance == null) {
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("panel/MessageError"));
				instance = go.transform.Find("script").GetComponent<MessageError>();
			}
			
			instance.send_msg = str;
			instance.time_display = 3;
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
	
	public static void view(bool isflag,string str,int y)
	{
		if (isflag) {
			if(instance == null) {
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("panel/MessageError"));
				// Only a newly created panel is shifted; a reused panel keeps its place.
				go.transform.Translate(0,-50,-200);
				instance = go.transform.Find("script").GetComponent<MessageError>();
			}
			
			instance.send_msg = str;
			instance.time_display = 3;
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

	public static void view(string str,float _time)
	{
		if(instance != null) return ;
		
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("panel/MessageError"));
		instance = go.transform.Find("script").GetComponent<MessageError>();
		
		instance.send_msg = str;
		instance.time_display = _time;
		instance.panel.BringIn();
	}
	
	public void Update() {
		time_display -= Time.deltaTime;
		// The text is reassigned every frame, so a later send_msg change shows without another
		// call.
		txt.Text = send_msg;
		
		if(instance != null && time_display < 0)
		{
			MessageError.view(false,null);
		}
	}
}
