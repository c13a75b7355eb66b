using UnityEngine;

public class UI_Control : MonoBehaviour
{
	public float PLAY_TIME;
	public static UI_Control instance = null;

	public void popup_Select(IUIObject obj)
	{
	}
}
