// Stand-in for EZGUI (SpriteText, PackedSprite, UVAnimation) for this project: text and animation
// state only, nothing is drawn; animations finish at once.
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public float characterSize = 1f;
    public Color color = Color.white;

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public string DisplayString { get { return text; } }

    public Color Color
    {
        get { return color; }
        set { color = value; }
    }

    public void SetColor(Color c) { color = c; }
    public void SetCharacterSize(float size) { characterSize = size; }

    // Proportional to length and character size.
    public float GetWidth(string str) { return (str == null ? 0 : str.Length) * characterSize * 0.5f; }

    // Lines of the text (0 when empty).
    public int GetDisplayLineCount()
    {
        if (string.IsNullOrEmpty(text)) return 0;
        return text.Split('\n').Length;
    }
}

public class UVAnimation
{
    public string name;
    public int index;
}

public class PackedSprite : MonoBehaviour
{
    // Optional clip names (index = position), so PlayAnim(int) and PlayAnim(string) agree.
    public string[] animations = new string[0];
    public bool m_hidden;
    public Color color = Color.white;

    UVAnimation curAnim;

    public void PlayAnim(int index)
    {
        string n = animations != null && index >= 0 && index < animations.Length ? animations[index] : index.ToString();
        curAnim = new UVAnimation { name = n, index = index };
    }

    public void PlayAnim(string name)
    {
        int i = animations == null ? -1 : Array.IndexOf(animations, name);
        curAnim = new UVAnimation { name = name, index = i };
    }

    public UVAnimation GetCurAnim() { return curAnim; }
    public int CurAnimIndex { get { return curAnim == null ? -1 : curAnim.index; } }
    public bool IsAnimating() { return false; }
    public bool Animating { get { return false; } }

    public void Hide(bool tf) { m_hidden = tf; }
    public bool IsHidden() { return m_hidden; }
    public void SetColor(Color c) { color = c; }
    public Color Color { get { return color; } set { color = value; } }
}
