// Stand-in for EZGUI (controls: base, buttons, list items) for this project. Controls are
// components; nothing is drawn. A host or test taps a control with Tap().
using System;
using System.Reflection;
using UnityEngine;

public interface IUIObject
{
    Transform transform { get; }
    GameObject gameObject { get; }
    string name { get; set; }
}

public interface IUIListObject : IUIObject
{
    string Text { get; set; }
}

public delegate void EZValueChangedDelegate(IUIObject obj);

// Common part of the EZGUI controls: text, enabled state, hiding and tap delegates.
public class AutoSpriteControlBase : MonoBehaviour, IUIListObject
{
    public string text = "";
    public bool m_controlIsEnabled = true;
    public bool m_hidden;
    // Tapping calls this method on this script (with the control, if it takes one argument).
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";

    EZValueChangedDelegate changeDelegate;

    public virtual string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public virtual bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; }
    }

    public void Hide(bool tf) { m_hidden = tf; }
    public bool IsHidden() { return m_hidden; }

    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

    // A tap by the user: ignored when disabled or hidden; otherwise calls the delegates with this
    // control, then methodToInvoke on scriptWithMethodToInvoke.
    public virtual void Tap()
    {
        if (!this || !controlIsEnabled || IsHidden()) return;
        OnTap();
        if (changeDelegate != null) changeDelegate(this);
        EZ.InvokeMethod(scriptWithMethodToInvoke, methodToInvoke, this);
    }

    protected virtual void OnTap() { }
}

public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE { NORMAL = 0, OVER = 1, ACTIVE = 2, DISABLED = 3 }

    public CONTROL_STATE controlState
    {
        get { return controlIsEnabled ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED; }
    }
}

public class UIBtnChangePanel : UIButton { }

// A tap sets Value and clears the other radio buttons under the same parent.
public class UIRadioBtn : UIButton
{
    public bool m_value;

    public bool Value
    {
        get { return m_value; }
        set
        {
            m_value = value;
            if (value && (object)transform.parent != null)
                foreach (Transform sibling in transform.parent)
                {
                    UIRadioBtn other = sibling.GetComponent<UIRadioBtn>();
                    if (other != null && (object)other != (object)this) other.m_value = false;
                }
        }
    }

    protected override void OnTap() { Value = true; }
}

// An item of a UIScrollList (CreateItem returns one).
public class UIListItemContainer : AutoSpriteControlBase { }

public class UIListItem : UIListItemContainer
{
    public bool selected;
}

internal static class EZ
{
    // Calls method on script, passing the control when the method takes one argument.
    internal static void InvokeMethod(MonoBehaviour script, string method, IUIObject control)
    {
        if (!script || string.IsNullOrEmpty(method)) return;
        MethodInfo m = Engine.FindMethod(script.GetType(), method, 1);
        if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(control))
        {
            Engine.Call(script, m, new object[] { control });
            return;
        }
        m = Engine.FindMethod(script.GetType(), method, 0);
        if (m != null) Engine.Call(script, m, null);
        else Console.Error.WriteLine("[EZGUI] " + script.GetType().Name + " has no method '" + method + "'");
    }

    // The child of owner with that name carrying a T (both created if missing).
    internal static T Child<T>(Component owner, string name) where T : Component
    {
        Transform t = owner.transform.Find(name);
        GameObject g;
        if ((object)t == null)
        {
            g = Engine.NewChild(owner.gameObject, name);
        }
        else g = t.gameObject;
        T c = g.GetComponent<T>();
        return c ?? g.AddComponent<T>();
    }
}
