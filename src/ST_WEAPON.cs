/*
 * Weapon definition plus live ammo state. The stats are plain fields, while the three bullet
 * counts sit behind guarded properties that return 0 when check_GameData fails. Instances are
 * filled either by copying another weapon or by parsing a row of text columns.
 */
using UnityEngine;

public class ST_WEAPON : MonoBehaviour 
{
	public int sorting;
	public int id;
	public string name;

	public int type_slot;		// 0: 본무기, 1: 보조무기
	public int type_weapon;
	
	private int bullets_clip_max;		// 탄창당 탄수
	private int bullets_clip_cnt;
	private int bullets_clip_total;		// 남은 탄수 	


	public float speed_shot;
	public float speed_reload;
	public float damage_min;
	public float damage_max;
	public float speed_aim;
	public float aim_init;
	public float speed_add;
	public string ori_name;
	public int sell_type;

	private float _bullets_clip_max;
	private float _bullets_clip_cnt;
	private float _bullets_clip_total;

	public int BULLETS_CLIP_CNT
	{
		get
		{
			if(UserData.instance.check_GameData(bullets_clip_cnt, _bullets_clip_cnt) == false)
				return 0;
			
			return bullets_clip_cnt;
		}
		
		set
		{
			UserData.instance.set_GameData(ref bullets_clip_cnt, ref _bullets_clip_cnt, value);
		}
	}

	public int BULLETS_CLIP_MAX
	{
		get
		{
			if(UserData.instance.check_GameData(bullets_clip_max, _bullets_clip_max) == false)
				return 0;
			
			return bullets_clip_max;
		}
		
		set
		{
			UserData.instance.set_GameData(ref bullets_clip_max, ref _bullets_clip_max, value);
		}
	}
	public int BULLETS_CLIP_TOTAL
	{
		get
		{
			if(UserData.instance.check_GameData(bullets_clip_total, _bullets_clip_total) == false)
				return 0;
			
			return bullets_clip_total;
		}
		
		set
		{
			UserData.instance.set_GameData(ref bullets_clip_total, ref _bullets_clip_total, value);
		}
	}

	/// <summary>
	/// Reads the source's private raw bullet fields directly rather than through its guarded
	/// getters, and writes them through this weapon's setters.
	/// </summary>
	public void init(ST_WEAPON w)
	{
		sorting = w.sorting;
		id = w.id;
		name = w.name;
		type_slot = w.type_slot;
		type_weapon = w.type_weapon;
		BULLETS_CLIP_MAX = w.bullets_clip_max;
		set_Bullets(w.bullets_clip_cnt);
		BULLETS_CLIP_TOTAL = w.bullets_clip_total;
		speed_shot = w.speed_shot;
		speed_reload = w.speed_reload;
		damage_min = w.damage_min;
		damage_max = w.damage_max;
		speed_aim = w.speed_aim;
		aim_init =  w.aim_init;
		speed_add = w.speed_add;
		ori_name = w.ori_name;
		sell_type = w.sell_type;
	}

	/// <summary>
	/// Expects 16 columns from start in the order shown; int.Parse and float.Parse follow the
	/// current culture and throw on malformed text. sell_type is not among the columns and keeps
	/// its value.
	/// </summary>
	public void init(string[] ary, int start)
	{	
		sorting = int.Parse(ary[start]);
		id = int.Parse(ary[start+1]);
		name = ary[start+2];
		type_slot = int.Parse(ary[start+3]);
		type_weapon = int.Parse(ary[start+4]);
		BULLETS_CLIP_MAX = int.Parse(ary[start+5]);
		set_Bullets(int.Parse(ary[start+6]));
		BULLETS_CLIP_TOTAL = int.Parse(ary[start+7]);
		speed_shot = float.Parse(ary[start+8]);
		speed_reload = float.Parse(ary[start+9]);
		damage_min = float.Parse(ary[start+10]);
		damage_max = float.Parse(ary[start+11]);
		speed_aim = float.Parse(ary[start+12]);
		aim_init = float.Parse(ary[start+13]);
		speed_add = float.Parse(ary[start+14]);
		ori_name = ary[start+15];
	}

	public void set_Bullets(int cnt)
	{
		BULLETS_CLIP_CNT = cnt;
	}
}
