/*
 * Shows a short tooltip for an item icon on the ID card. Every button in btn_item is wired in
 * Start to btn_Item, which maps the name of the button's parent object to a localized description
 * key. set_Display then moves the info panel level with the button, fits the text, shows the panel
 * and restarts a coroutine that hides it after three seconds. OnEnable hides the panel each time
 * the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class Info_Idcard_Item : MonoBehaviour
{
	public UIButton[] btn_item;
	
	public PackedSprite item_teamkill;
	public PackedSprite item_grenade_power_up;
	public PackedSprite item_hp;
	public PackedSprite item_melee;
	public PackedSprite item_score;
	public PackedSprite item_bullet_main;
	public PackedSprite item_grenade_plus;
	public PackedSprite item_respawn;
	public PackedSprite item_bullet_sub;
	
	public UIPanel panel_info;
	public SpriteText txt_item_info;
	
	void Start()
	{
		// All buttons share one handler, which tells the pressed item apart by the name of its
		// parent object.
		foreach(UIButton btn in btn_item){
			btn.SetValueChangedDelegate(btn_Item);
		}
	}
	
	void OnEnable()
	{
		panel_info.Dismiss();
	}
	
	void Update()
	{

	}
	
	public void btn_Item(IUIObject obj)
	{
		UI_Main.instance.snd_bu.Play();
		
		UIButton btn = (UIButton)obj;
		
		// Parent names must match the hierarchy exactly; a name not listed here shows no tooltip.
		if(btn.transform.parent.name == "teamkill"){
			set_Display(btn.transform.position, Language.getStr("SS_AVOID_TEAMKILL"));
		}else if(btn.transform.parent.name == "grenade_up"){
			set_Display(btn.transform.position, Language.getStr("SS_GRENADE_POWER_UP"));
		}else if(btn.transform.parent.name == "hp"){
			set_Display(btn.transform.position, Language.getStr("SS_HP_UP"));
		}else if(btn.transform.parent.name == "knife_up"){
			set_Display(btn.transform.position, Language.getStr("SS_KNIFE_POWER_UP"));
		}else if(btn.transform.parent.name == "exp"){
			set_Display(btn.transform.position, Language.getStr("SS_POINT_UP"));
		}else if(btn.transform.parent.name == "bullet_primary"){
			set_Display(btn.transform.position, Language.getStr("SS_PRIMARY_BULLET_UP"));
		}else if(btn.transform.parent.name == "bullet_secondary"){
			set_Display(btn.transform.position, Language.getStr("SS_SECONDARY_BULLET_UP"));
		}else if(btn.transform.parent.name == "grenade_plus"){
			set_Display(btn.transform.position, Language.getStr("SS_GRENADE_B_UP"));
		}else if(btn.transform.parent.name == "respawn"){
			set_Display(btn.transform.position, Language.getStr("SS_FAST_RESPAWN"));
		}
	}
	
	public void set_Display(Vector3 pos, string txt)
	{
		// Keeps the panel's own x, takes y from the button, and sets z to the button's z plus 1.0.
		panel_info.transform.position = new Vector3(panel_info.transform.position.x, pos.y, pos.z+1.0f);
		Constant.GetFontAutoSize(txt_item_info, txt, 142);
		
		panel_info.BringIn();
		
		// Stopping first restarts the timer, so a second click within three seconds keeps the new
		// text up for a full three seconds. Without this, the earlier coroutine would hide it
		// early. The string-based Stop matches the string-based Start.
		StopCoroutine("set_InfoHide");
		StartCoroutine("set_InfoHide");
	}
	
	IEnumerator set_InfoHide()
	{
		yield return new WaitForSeconds(3.0f);
		panel_info.Dismiss();
	}
}
