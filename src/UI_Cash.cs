/*
 * Runs the cash shop panel as a single instance created on first use. view(true, ...) instantiates
 * the prefab if needed, resets positions, fills both scroll lists and shows the panel; view(false,
 * ...) dismisses it. shop_index picks the weapon list or the other-items list. Each frame Update
 * slides the chosen list and the left panel toward their active anchors, snaps the other list away
 * and toggles the tab buttons. Each list starts with three payment rows, which btn_WeaponTDP
 * routes to payment screens before a click is treated as an item. The exit and navigation buttons
 * return to panel_pre and report the player's status to the server when that panel is the room.
 */
using UnityEngine;

public class UI_Cash : MonoBehaviour
{
    /// <summary>
    /// Values for shop_index. Only these two have cases in the switch statements, so any other
    /// value leaves both lists and the tab buttons as they are.
    /// </summary>
    public const int TYPE_WEAPON = 0;
    public const int TYPE_ETC = 2;

    /// <summary>
    /// set_Shop builds ids up to BOMB_L as bomb rows, ids above it up to CASH_ETC_LAST_INDEX as
    /// skill item rows, and skips anything higher.
    /// </summary>
    public const int BOMB_S = 700000;
    public const int BOMB_M = 700010;
    public const int BOMB_L = 700020;
    public const int SKILLITEM_S = 700100;
    public const int SKILLITEM_M = 700110;
    public const int SKILLITEM_L = 700120;
    public const int CASH_ETC_LAST_INDEX = 700120;

    public UIPanel panel;
    public UIScrollList list_weapon;
    public UIScrollList list_etc;

    public UIButton btn_weapon_change;             // 무기형 아이템 구매창으로 
    public UIButton btn_etc_change;                // ETC 아이템 구매창... 

    public SpriteText label_price;
    public Transform t_active_right;
    public Transform t_deactive_right;
    public Transform t_active_left;
    public Transform t_deactive_left;

    public GameObject item_weapon;
    public GameObject item_cash;    // 무기 -> 캐쉬로 바꾸기 
    public GameObject item_etc;
    public GameObject item_skillitem;

    public Transform t_ui_left;

    int shop_index = TYPE_WEAPON;      // TYPE_WEAPON, TYPE_ETC 

    /// <summary>
    /// popup_Select reads this as the item to equip, so it must be assigned before the popup is
    /// answered.
    /// </summary>
    public ST_PRICE _buy_price;
    public bool isSetting = false;

    public static UI_Cash instance = null;
    /// <summary>
    /// btn_Exit, btn_Inventory and btn_Shop compare this with the lobby and room panels to decide
    /// where to return.
    /// </summary>
    public UIPanel panel_pre;

    public SpriteText txt_title;

    /****************************** static funtion ******************************/
    public static void view(bool isflag, bool isBring, int _type)
    {
        // 싱글톤.. Init 
        if (isflag)
        {
            if (instance == null)
            {
                GameObject t = GameObject.Instantiate(Resources.Load("panel/lobby_cash")) as GameObject;
                // The prefab's "script" child carries this component, and it becomes the shared
                // instance.
                instance = t.transform.Find("script").GetComponent<UI_Cash>();
            }

            // Both calls run on every open. set_Shop only fills lists that are empty, so rows are
            // built once per instance.
            UI_Cash.instance.set_Init();
            UI_Cash.instance.set_Shop();

            // A negative _type, such as -1, keeps the previously selected tab.
            if (_type >= 0)
                UI_Cash.instance.shop_index = _type;

            if (isBring)
                UI_Cash.instance.panel.BringIn();

            // Records this panel as the one currently on display.
            UserData.instance.panel_display = UI_Cash.instance.panel;

        }
        else {
            if (instance != null)
            {
                instance.panel.Dismiss();

                // On close, the weapon list snaps at once to the inactive right anchor.
                instance.set_Position(instance.t_deactive_right, instance.list_weapon.transform, true);
            }
        }
    }

    /* 팝업 상시 체크 */
    public bool isActive()
    {
        return this.gameObject.active;
    }

    /****************************** instance funtion ******************************/
    void Start()
    {
        // The weapon tab starts disabled because shop_index starts at TYPE_WEAPON; Update keeps
        // the buttons matched to shop_index afterwards.
        btn_weapon_change.controlIsEnabled = false;
        txt_title.Text = Language.getStr("TXT_CASHSHOP_TITLE"); //캐쉬상점
    }

    public void set_Init()
    {
        // Parks the left panel and both lists at their inactive anchors so Update can slide them
        // in. Only t_deactive_left is checked before the three moves.
        if (t_deactive_left != null)
        {
            t_ui_left.position = t_deactive_left.position;
            list_weapon.transform.position = t_deactive_right.position;
            list_etc.transform.position = t_deactive_right.position;
        }
    }

    void set_Position()
    {
        UI_Main ui = UI_Main.instance;

        Transform tgt1 = list_weapon.transform;
        Transform tgt2 = list_etc.transform;
        // Runs every frame from Update. The chosen list eases toward the active anchor while the
        // other snaps to the inactive one.
        switch (shop_index)
        {
            case TYPE_WEAPON:
                set_Position(t_active_right, tgt1, false);
                set_Position(t_deactive_right, tgt2, true);
                break;
            case TYPE_ETC:
                set_Position(t_deactive_right, tgt1, true);
                set_Position(t_active_right, tgt2, false);
                break;
        }

        // 왼쪽..
        set_Position(t_active_left, t_ui_left, false);
    }

    /// <summary>
    /// With is_immediate the target jumps to the source. Otherwise each call moves it 20% of the
    /// remaining distance until it is within 1 unit: 100 units away becomes 80, then 64, and so on.
    /// It stops within that unit without snapping exactly.
    /// </summary>
    public void set_Position(Transform src, Transform tgt, bool is_immediate)
    {
        if (is_immediate)
        {
            if (src.position != tgt.position)
            {
                tgt.position = src.position;
            }
        }
        else
        {
            float dis = Vector3.Distance(src.position, tgt.position);
            if (dis > 1.0f)
            {
                tgt.position = Vector3.Lerp(tgt.position, src.position, 0.2f);
            }
        }
    }

    // 캐쉬 종류 칼라 리틀... 가격리스트 
    public void set_Shop()
    {
        // Items are ordered after the payment rows: with 3 payment rows, the first weapon is
        // placed at index 3.
        if (list_weapon.Count == 0)
        {
            int wpIndex = set_ShopTDP(list_weapon);

            ST_WEAPON[] list = UserData.instance.get_ShopList_CashWeapon();
            for (int i = 0; i < list.Length; i++)
            {
                int _order = i + wpIndex;

                UIListItemContainer list_item = list_weapon.CreateItem(item_weapon, _order);
                Transform t = list_item.transform;
                Item_Weapon item_wpng = t.Find("script").GetComponent<Item_Weapon>();
                item_wpng.set_Weapon(list[i], Item_Weapon.SHOP_TYPE_CASH); // 3.. CASH.. 
            }
        }

        if (list_etc.Count == 0)
        {
            int wpIndex = set_ShopTDP(list_etc);

            ST_PRICE[] list = UserData.instance.get_ShopList_CashEtc();
            for (int i = 0; i < list.Length; i++)
            {
                // Ids above CASH_ETC_LAST_INDEX get no row at all.
                if (list[i].id <= CASH_ETC_LAST_INDEX)
                { // Shop, Bomb 만..
                    if (list[i].id > BOMB_L)
                    {
                        UIListItemContainer list_item = list_etc.CreateItem(item_skillitem);
                        Transform t = list_item.transform;
                        Item_Skill skill_row = t.Find("script").GetComponent<Item_Skill>();
                        skill_row.set(list[i]);
                    }
                    else
                    {
                        UIListItemContainer list_item = list_etc.CreateItem(item_etc);
                        Transform t = list_item.transform;
                        Item_Bomb bomb_row = t.Find("script").GetComponent<Item_Bomb>();
                        bomb_row.set(list[i]);
                    }
                }
            }
        }
    }
    void Update()
    {
        UI_Main ui = UI_Main.instance;
        ST_PLAYER pinfo = UserData.instance.my_data;

        // The player's cash label is refreshed every frame.
        label_price.Text = "" + pinfo.cash;

        set_Position();

        // Each button or list state is changed only when it differs from what the current tab
        // needs.
        switch (shop_index)
        {
            case TYPE_WEAPON:
                if (btn_weapon_change.controlIsEnabled)
                {
                    btn_weapon_change.controlIsEnabled = false;
                }
                if (!btn_etc_change.controlIsEnabled)
                {
                    btn_etc_change.controlIsEnabled = true;
                }
                if (!list_weapon.gameObject.active)
                {
                    list_weapon.gameObject.SetActiveRecursively(true);
                }
                if (list_etc.gameObject.active)
                {
                    list_etc.gameObject.SetActiveRecursively(false);
                }
                break;
            case TYPE_ETC:
                if (!btn_weapon_change.controlIsEnabled)
                {
                    btn_weapon_change.controlIsEnabled = true;
                }
                if (btn_etc_change.controlIsEnabled)
                {
                    btn_etc_change.controlIsEnabled = false;
                }
                if (list_weapon.gameObject.active)
                {
                    list_weapon.gameObject.SetActiveRecursively(false);
                }
                if (!list_etc.gameObject.active)
                {
                    list_etc.gameObject.SetActiveRecursively(true);
                }
                break;
        }
    }

    public void btn_Weapon()
    {
        // The clicked control's parent is the row itself, whose name and components identify it.
        Transform list = list_weapon.LastClickedControl.transform.parent;

        // 뒤에 기타.. img 들 
        bool is_clk = false;
        is_clk = btn_WeaponTDP(list);

        // 선택된 리스트가... 
        if (is_clk == true)
        {
           
        }
        else
        {
            // For item rows, the check and soldout sprite names set by Item_Weapon.Update decide
            // the outcome. An equipped or owned weapon returns without sound; otherwise the
            // purchase popup opens with the weapon id.
            Transform list_check = list.transform.Find("check");
            UVAnimation anim_chk = list_check.GetComponent<PackedSprite>().GetCurAnim();

            if (anim_chk.name == "ON")
            { // 이미 장착시...
                return;
            }

            Transform list_soldout = list.transform.Find("soldout");
            UVAnimation anim_sold = list_soldout.GetComponent<PackedSprite>().GetCurAnim();

            if (anim_sold.name == "ON")
            { // 이미 가지고 있을시...
                return;
            }
            else
            {
                ST_WEAPON w = list.GetComponent<ST_WEAPON>();
                UI_Item_CashWeapon.view(true, true, w.id);
            }

            // Reached only when the purchase popup was opened.
            UI_Main ui = UI_Main.instance;
            ui.snd_equip.Play();
        }

        Debug.Log("------scroll list weapon--------");
    }

    public void btn_Etc()
    {
        Transform list = list_etc.LastClickedControl.transform.parent;

        // 뒤에 기타.. img 들 
        bool is_clk = false;
        is_clk = btn_WeaponTDP(list);

        if (is_clk == true)
        {
        }
        else
        {
            ST_PRICE p = list.GetComponent<ST_PRICE>();

            // The last three digits choose the popup: 700010 % 1000 = 10 opens bomb info, and
            // 700110 % 1000 = 110 opens skill info. For 200 or more no popup opens, but the sound
            // still plays.
            if (p.id % 1000 < 100)
            {
                Info_Shop_Bomb.view(p);
            }
            else if (p.id % 1000 < 200)
            {
                Info_Shop_Skill.view(p);
            }

            UI_Main ui = UI_Main.instance;
            ui.snd_equip.Play();
        }
    }
    public void btn_Weapon_Change()    // 대포 
    {
        // Only shop_index changes here; Update applies the tab switch on the next frame.
        shop_index = TYPE_WEAPON;
        UI_Main ui = UI_Main.instance;
        ui.snd_check.Play();
    }
    public void btn_Etc_Change()
    {
        shop_index = TYPE_ETC;
        UI_Main ui = UI_Main.instance;
        ui.snd_check.Play();
    }

    public void btn_Exit()
    {
        UI_Main ui = UI_Main.instance;
        ui.snd_check.Play();

        // Closes this panel first, then reopens whichever panel it was opened from. If panel_pre
        // matches neither, nothing reopens.
        view(false, false, -1);

        if (panel_pre == UI_Lobby.instance.panel)
        {
            UI_Lobby.view(true);

        }
        else if (panel_pre == UI_Room.instance.panel)
        {
            UI_Room.instance.set_MySatus(0);
            // Sends status 0 in the sixth argument, the same slot btn_Inventory and btn_Shop fill
            // with 3 and 4 to match their set_MySatus value. All other slots are passed as -1.
            UserData.instance.net.send_RoomInfoChange_Ex(UserData.instance.room_data.ID, -1, -1, -1, -1, 0, -1, -1, -1);
            UI_Room.view(true, true);
        }
    }
    public void btn_Inventory()
    {
        UI_Main ui = UI_Main.instance;
        ui.snd_equip.Play();

        view(false, false, -1);

        UI_Inventory.view(true, true);
        UI_Inventory.instance.set_Init();
        // The inventory gets the same panel_pre, so leaving it can return to the panel this shop
        // came from.
        UI_Inventory.instance.panel_pre = panel_pre;

        if (panel_pre == UI_Room.instance.panel)
        {
            ST_ROOM uinfo = UserData.instance.room_data;
            Net net = UserData.instance.net;
            UI_Room.instance.set_MySatus(3);
            net.send_RoomInfoChange_Ex(uinfo.ID, -1, -1, -1, -1, 3, -1, -1, -1);

        }

    }
    public void btn_Shop()
    {
        UI_Main ui = UI_Main.instance;
        ui.snd_equip.Play();

        view(false, false, -1);

        UI_Shop.view(true, true, -1);
        UI_Shop.instance.set_Init();
        // As with the inventory, the shop inherits panel_pre.
        UI_Shop.instance.panel_pre = panel_pre;

        if (panel_pre == UI_Room.instance.panel)
        {
            ST_ROOM uinfo = UserData.instance.room_data;
            Net net = UserData.instance.net;
            UI_Room.instance.set_MySatus(4);
            net.send_RoomInfoChange_Ex(uinfo.ID, -1, -1, -1, -1, 4, -1, -1, -1);

        }

    }

    public void popup_Select(IUIObject obj)
    {
        UI_Main ui = UI_Main.instance;
        ST_PLAYER pinfo = UserData.instance.my_data;
        Net net = UserData.instance.net;

        if (UI_Popup.instance == null)
        {
            return;
        }

        UIBtnChangePanel btn_obj = obj as UIBtnChangePanel;

        ST_PRICE p = _buy_price;

        bool is_wpItem = false;

        // A game_id whose ten-thousands part is 1 or 5 is equipped as a weapon: 50012 / 10000 = 5
        // goes to a weapon slot, while 20003 goes to a costume slot.
        if (p.game_id / 10000 == 1 || p.game_id / 10000 == 5)
            is_wpItem = true;

        if (btn_obj.name == "yes")
        {
            if (is_wpItem)
            {
                ST_WEAPON _w = UserData.get_WeaponId(p.game_id);
                // The weapon's slot type picks which weapon slot receives the id.
                pinfo.set_Wlist(_w.type_slot, p.game_id);
            }
            else
            {
                Costume eqip = UserData.get_CostumeId(p.game_id);
                pinfo.set_Elist(eqip.type, p.game_id);
            }

            // After equipping, the updated player info is sent, then a refresh is requested.
            net.send_UserInfoChange_Ex(pinfo);
            net.send_PlayerRefresh(0);
            UI_Main.instance.snd_yes.Play();
        }
        else
        {
            UI_Main.instance.snd_no.Play();
        }

        // The popup closes after both the yes and no answers.
        UI_Popup.view(false);
    }

    public int wpIndex = 1;
    /// <summary>
    /// Returns 3 when it adds the CASH, CASH_MC and CASH_PP rows, or 0 when the list already had
    /// rows. The row names are what btn_WeaponTDP matches.
    /// </summary>
    public int set_ShopTDP(UIScrollList list)
    {
        // Reset on every call, so the return value counts only the rows added in this call.
        wpIndex = 0;
        if (list.Count == 0)
        {
            //캐쉬상점 (주) shopcash icon
            UIListItemContainer list_item = list.CreateItem(item_cash);
            Transform t = list_item.transform;

            SpriteText title = t.Find("text").transform.GetComponent<SpriteText>();
            title.Text = "หักเงินผ่านเครดิต";
            t.name = "CASH";

            wpIndex++;

            //캐쉬상점 맹 carrier charge
            list_item = list.CreateItem(item_cash);
            t = list_item.transform;

            title = t.Find("text").transform.GetComponent<SpriteText>();
            title.Text = "หักเงินผ่านมือถือ";
            t.name = "CASH_MC";

            wpIndex++;

            //prepaid card refill
            list_item = list.CreateItem(item_cash);
            t = list_item.transform;

            title = t.Find("text").transform.GetComponent<SpriteText>();
            title.Text = "เติมเงินผ่านบัตรเงินสด";
            t.name = "CASH_PP";

            wpIndex++;
        }

        return wpIndex;
    }

    /// <summary>
    /// Returns true when the row is one of the three payment rows and opens its screen; returns
    /// false for item rows so the caller handles them.
    /// </summary>
    public bool btn_WeaponTDP(Transform list)
    {
        //캐쉬상점 주
        if (list.name == "CASH")
        {
            UI_Item_Cash.view(true);
            UI_Main ui = UI_Main.instance;
            ui.snd_equip.Play();
            return true;
        }
        if (list.name == "CASH_PP")
        {
            // Builds a request address from the player's id fields and opens it in an Android web
            // view. Unlike the other two branches, this one plays no sound.
            Net net = UserData.instance.net;
            ST_PLAYER pinfo = UserData.instance.my_data;

            string strUrl = string.Format("https://billing.example/mobile/ppcardrefill.asp?guserno={0}&fbid={1}&AppID=YOUR_APP_ID", "" + pinfo.id, pinfo.kakao_id);

            // Stores the current cash in Constant.PLAYER_CASH before the web view opens.
            Constant.PLAYER_CASH = UserData.instance.my_data.cash;

            Debug.Log(strUrl);
            EtceteraAndroid.showCustomWebView(strUrl, true, false);

            return true;
        }
        //캐쉬상점 맹
        if (list.name == "CASH_MC")
        {
            UI_Item_CashTDP.view(true);
            UI_Main ui = UI_Main.instance;
            ui.snd_equip.Play();
            return true;
        }

        Debug.Log("------scroll list weapon--------");
        return false;
    }

}
