/*
 * Drives one weapon row in an inventory or shop list. set_Weapon fills the row from a weapon
 * record and a shop type, and Update then keeps the row's status sprites matched to the player's
 * data every frame. The id's ten-thousands part picks the icon: 1 uses img_icon_sp and any other
 * value uses img_icon_cash. set_Weapon pushes the unused icon 20 units back along local z. The
 * shop type decides what the day label shows (price, not-buyable text or remaining time) and
 * whether the soldout or check sprite tracks ownership or equipping.
 */
using UnityEngine;

public class Item_Weapon : MonoBehaviour {

    /// <summary>
    /// Values for shop_type. Update treats any value other than SHOP_TYPE_INVEN as a shop row.
    /// </summary>
    public const int SHOP_TYPE_INVEN = 1;
    public const int SHOP_TYPE_SP = 2;
    public const int SHOP_TYPE_CASH = 3;

    public ST_WEAPON st_w;

    public UIListItemContainer item;
    public Transform list;
    public SpriteText txt_name;

    public PackedSprite img_icon_sp;        // 1만 ~ 2만 까지는 보상무기 
    public PackedSprite img_icon_cash;      // 3만 ~ 4만 까지는 캐쉬무기 
    public PackedSprite img_back;

    public SpriteText f_magazine;
    public UIProgressBar f_power;
    public UIProgressBar f_pricision;
    public UIProgressBar f_recoil;
    public UIProgressBar f_weight;
    public UIProgressBar f_rof;

    public PackedSprite img_check;          // ON 인 경우 선택된 무기, ON이고 ANIM 숨긴경우는 착용중인 무기
    public PackedSprite img_soldout;        // ON 인 경우 보유중인 무기

    // 상점에서 쓰임 
    public SpriteText txt_day;
    public Transform t_info;
    public SpriteText txt_info;
    public PackedSprite img_new;
    public PackedSprite img_level;

    // 캐쉬상점에 쓰임 
    public SpriteText txt_cash_price;
    public PackedSprite img_cash_icon;


    public UIButton btn;

    /// <summary>
    /// Stays 0 until set_Weapon runs, and Update handles 0 like a shop row.
    /// </summary>
    int shop_type;   // 1:인벤토리 2:SP상점  3:캐쉬상점

	// Use this for initialization
	void Start () {
        ST_WEAPON st_w = this.st_w;
        // Start only plays the icon and background animations, and does nothing when no weapon has
        // been assigned.
        if (st_w == null) return;

        // Integer division keeps the part above the last four digits: id 15003 / 10000 = 1 plays
        // the SP icon, while id 30001 / 10000 = 3 plays the cash icon.
        if ((st_w.id / 10000)  == 1)
        {
            img_icon_sp.PlayAnim(st_w.name);
        }
        else
        {
            img_icon_cash.PlayAnim(st_w.name);
        }
        
        img_back.PlayAnim(st_w.type_slot);
	}
	
	// Update is called once per frame
	void Update () {
        ST_WEAPON st_w = this.st_w;
        // Ownership and equipped state are queried fresh every frame, so the row follows purchases
        // and equips made elsewhere.
        bool is_bought = UI_Main.instance.is_BuyItem(this.st_w.id);
        bool is_use_item = UI_Main.instance.is_UseItem(this.st_w.id);
        
        if (shop_type != SHOP_TYPE_INVEN)  // 인벤토리가 아니면 
        {
            // PlayAnim is called only when there is no current animation or its name differs, so
            // an animation already showing is not restarted every frame.
            if ( (img_soldout.GetCurAnim() == null) || (img_soldout.GetCurAnim().name != ((is_bought)?"ON":"OFF") ) )
            {   
                img_soldout.PlayAnim( (is_bought)?"ON":"OFF");
            }

            if (img_check.GetCurAnim() == null || img_check.GetCurAnim().name != "OFF")
            {
                img_check.PlayAnim("OFF");
            }
        }
        else
        {
            // In the inventory the soldout mark is always OFF and the check mark follows whether
            // the weapon is equipped.
            if (img_soldout.GetCurAnim() == null || img_soldout.GetCurAnim().name != "OFF")
            {
                img_soldout.PlayAnim("OFF");
            }

            if (img_check.GetCurAnim() == null || img_check.GetCurAnim().name != ((is_use_item)?"ON":"OFF") ) 
            {
                img_check.PlayAnim( (is_use_item)?"ON":"OFF");
            }
        }


        // sell_type NEW HOT  상점에서.. 
        int idx = st_w.sell_type;
        // sell_type values above 3 fall back to animation index 0: 5 shows index 0, while 2 shows
        // index 2.
        if (idx > 3)
            idx = 0;
        // A new playback starts only after the previous one has stopped animating.
        if (img_new.IsAnimating() == false)
        {
            img_new.PlayAnim(idx);
        }


        // 레벨 최초 1이상..LV5 
        ST_PRICE my_price = UserData.instance.get_Price(st_w.id * 10);
        // A missing price or a level of 0 or less shows OFF. Otherwise the level is used as the
        // animation index and replayed only when the index changes.
        if ( (my_price == null) || (my_price.item_level <= 0) )
        {
            if (img_level.GetCurAnim() == null || img_level.GetCurAnim().name != "OFF")
            {
                img_level.PlayAnim("OFF");
            }
        }
        else if (my_price.item_level > 0  && img_level.CurAnimIndex != my_price.item_level)
        {
            img_level.PlayAnim(my_price.item_level);
        }

        if ( btn.IsHidden() )
        {
            // When the button is hidden, the whole list row and its children are deactivated.
            item.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Stores the shop type and weapon, sizes the name label, hides unused parts by moving them +20
    /// on local z, and fills the day/price label and the stat bars. UI_Cash calls it right after
    /// creating each row.
    /// </summary>
    public void set_Weapon(ST_WEAPON w, int Shop_Type)
    {
        this.shop_type = Shop_Type;
        this.st_w.init(w);
        this.list.gameObject.name = w.name;
        Constant.GetFontAutoSize(txt_name, w.name, 76);
        this.st_w = w;

        // MULTIPLY
        if ((w.id / 10000) == 1)
        {
            img_icon_cash.transform.Translate(0, 0, 20);
        }
        else
        {
            img_icon_sp.transform.Translate(0, 0, 20);
        }
        img_cash_icon.transform.Translate(0, 0, 20);

        // shop_type SP,CASH 
        if (shop_type == Item_Weapon.SHOP_TYPE_SP || shop_type == Item_Weapon.SHOP_TYPE_CASH)
        {
            int rank_id = UserData.instance.my_data.get_Rank(); //1   
            int price_rank_id = UserData.instance.get_Price(st_w.id * 10).item_level;
            // A player whose rank is below the price's item_level gets the red not-buyable text
            // instead of a price; for example, rank 1 against level 3.
            if (rank_id < price_rank_id)
            {
                Constant.GetFontAutoSize(txt_day, Constant.TXT("MSG_NO_BUYABLE", "구입불가"), 60);
                txt_day.SetColor(Color.red);
            }
            else if (shop_type == Item_Weapon.SHOP_TYPE_CASH)
            {
                txt_day.Text = string.Empty;
                // Appending string.Empty turns the numeric cash price into the label text.
                txt_cash_price.Text = UserData.instance.get_Price(st_w.id * 10).cash + string.Empty;
                txt_cash_price.SetColor(Color.black);
                img_cash_icon.transform.Translate(0, 0, -20);
            }
            else
            {
                // In the SP shop, reward weapons (id / 10000 == 1) show no text, and all others
                // show the unlimited text.
                txt_day.Text = (st_w.id / 10000 == 1) ? string.Empty : Language.getStr("UNLIMITED");
                txt_day.SetColor(Color.black);
            }
        }
        else
        { 
            // INVEN
            int time = UserData.instance.my_data.get_ExpireDay(true, w.id) - 1 /*프로시져 문제...*/ ;  // 초단위 
            // The remaining time is in seconds. Anything above 10,000,000 shows the unlimited
            // text; the lower thresholds pick days, hours or minutes.
            if (time > 10000000)
            {
                txt_day.Text = Language.getStr("UNLIMITED");
            }
            else if (time > 84624)    // Days 
            {
                // Days are truncated and then one is added: 90000 s gives 1 + 1 = 2 days, and
                // 86000 s gives 1 + 0 = 1 day.
                txt_day.Text = 1 + (time / 86400) /*초단위*/ + Language.getStr("Days");
            }
            else if (time > (60 * 60) * 1)  // Hour 
            {
                // Truncated hours: 7200 s shows 2, and 5000 s shows 1.
                txt_day.Text = (time / 60 / 60) + Language.getStr("Hour");
            }
            else
            {
                // Truncated minutes: 1800 s shows 30.
                txt_day.Text = (time / 60) + Language.getStr("Min");         // 분
            }
            txt_day.SetColor(Color.black);
        }

        // A knife keeps only the power bar. A grenade hides every bar and sets the info text only for
        // the two names checked below.
        if (w.type_weapon == Constant.TYPE_KNIFE)
        { // 근접무기는 다르게... 
            // Bars are hidden by moving each bar's parent 20 units back on local z rather than
            // deactivating it.
            f_magazine.transform.parent.Translate(0, 0, 20);
            f_pricision.transform.parent.Translate(0, 0, 20);
            f_recoil.transform.parent.Translate(0, 0, 20);
            f_weight.transform.parent.Translate(0, 0, 20);
            f_rof.transform.parent.Translate(0, 0, 20);

            txt_info.Text = string.Empty;

            // Stats are divided by 100 for the bar value, so damage_max 45 gives 0.45.
            f_power.Value = w.damage_max/100f;
        }
        else if (w.type_weapon == Constant.TYPE_GRENADE)
        {
            // 보급 아이템.. 
            f_magazine.transform.parent.Translate(0, 0, 20);
            f_power.transform.parent.Translate(0, 0, 20);
            f_pricision.transform.parent.Translate(0, 0, 20);
            f_recoil.transform.parent.Translate(0, 0, 20);
            f_weight.transform.parent.Translate(0, 0, 20);
            f_rof.transform.parent.Translate(0, 0, 20);

            if (w.name == "M67_Grenade") 
                Constant.GetFontAutoSize(txt_info, Language.getStr("GRENADE"), 109);

            if (w.name == "FLASH BANG") 
                Constant.GetFontAutoSize(txt_info, Language.getStr("FLASHBANG"), 109);
        }
        else
        {
            txt_info.Text = string.Empty;
            // Shown as clip size over total ammo, for example "30/90".
            f_magazine.Text = w.BULLETS_CLIP_MAX+ "/" + w.BULLETS_CLIP_TOTAL;
            f_power.Value = w.damage_max/100f;
            f_pricision.Value = w.aim_init/100f;
            f_recoil.Value = w.speed_aim/100f;
            f_weight.Value = w.speed_add/100f;
            f_rof.Value = w.speed_shot/100f;
        }
    }
}
