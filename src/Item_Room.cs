/*
 * Drives one player slot in a room view. It shows the player's code name coloured by grade and the
 * clan name, and it shows a chat bubble that stays up for five seconds after set_Chat. Presses are
 * passed to UI_Room with a number taken from the name of the object two levels above the slot.
 */
using UnityEngine;

public class Item_Room : MonoBehaviour
{
    public bool isExist;

    public UIButton btn;
    public SpriteText txt_name;
    public SpriteText[] _txt_name;
    public SpriteText[] _txt_clan;
    public PackedSprite img_txtback;
    public PackedSprite img_back;
    public PackedSprite img_rank;
    public PackedSprite img_master;
    public PackedSprite img_status;
    public Clan_Mark scrpt_clan_mark;

    public Transform t_character;
    public Transform t_chat_back;
    public SpriteText txt_chat;
    public float time_chat;

    /// <summary>
    /// Resetting the timer and hiding the bubble whenever the slot is enabled stops an earlier
    /// message from coming back.
    /// </summary>
    void OnEnable()
    {
        time_chat = 0;
        if (t_chat_back != null)
        {
            t_chat_back.gameObject.SetActiveRecursively(false);
        }
    }

    void Update()
    {
        // The visibility test runs before the countdown, and the clamp lands the timer exactly on
        // 0, which the == 0 test needs. From set_Chat's 5, about 300 frames at 60 fps reach 0, and
        // the next frame hides the bubble.
        if (time_chat > 0 && t_chat_back.gameObject.active == false)
        {
            t_chat_back.gameObject.SetActiveRecursively(true);
        }
        else if (time_chat == 0 && t_chat_back.gameObject.active == true)
        {
            t_chat_back.gameObject.SetActiveRecursively(false);
        }

        time_chat = Mathf.Clamp(time_chat - Time.deltaTime, 0, 5);
    }

    public void clear()
    {
        btn.Text = string.Empty;
    }

    public void set_Chat(string str)
    {
        time_chat = 5;
        txt_chat.Text = str;
    }

    public void btn_Press()
    {
        // int.Parse throws if the grandparent object's name is not an integer.
        int id = int.Parse(transform.parent.parent.name);
        UI_Room.instance.btn_Player(id);
    }

    public void set_ClanName(ST_PLAYER st)
    {
        string str = (st == null) ? string.Empty : st.guild_name;
        foreach (SpriteText txt in _txt_clan)
        {
            if (txt.Text != str)
                txt.Text = str;
        }
    }

    public void set_CodeName(ST_PLAYER st_player)
    {
        if (st_player == null)
        {
            // A null player blanks every name label and plays backdrop animation 0, where a real
            // player gets animation 1.
            foreach (SpriteText txt in _txt_name)
            {
                if (txt.Text != string.Empty)
                {
                    txt.Text = string.Empty;
                }
            }
            img_txtback.PlayAnim(0);
            return;
        }

        // Only txt_name is coloured: grade 1 is yellow, grade 2 is cyan, and any other value is
        // white.
        switch (st_player.i_grade)
        {
            case 1: if (txt_name.Color != Color.yellow) txt_name.Color = Color.yellow; break;
            case 2: if (txt_name.Color != Color.cyan) txt_name.Color = Color.cyan; break;
            default: if (txt_name.Color != Color.white) txt_name.Color = Color.white; break;
        }

        img_txtback.PlayAnim(1);
        foreach (SpriteText txt in _txt_name)
        {
            if (txt.Text != st_player.codename)
            {
                txt.Text = st_player.codename;
            }
        }
    }
}
