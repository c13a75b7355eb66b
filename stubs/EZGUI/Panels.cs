// Stand-in for EZGUI (UIPanel, UIScrollList, UISlider, UITextField, UIProgressBar, UIManager) for
// this project. UIScrollList.TapItem is the host's way to tap a list item.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // Activates the panel's object tree (OnEnable runs).
    public void BringIn() { gameObject.SetActiveRecursively(true); }
    // Deactivates it (OnDisable runs).
    public void Dismiss() { gameObject.SetActiveRecursively(false); }
    public bool IsTransitioning { get { return false; } }
}

public class UISlider : MonoBehaviour
{
    public float Value;
}

public class UIProgressBar : AutoSpriteControlBase
{
    public float m_value;
    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }
}

public class UITextField : AutoSpriteControlBase
{
    public int maxLength;

    // Its SpriteText: a child object "spriteText", created when first needed.
    public SpriteText spriteText { get { return EZ.Child<SpriteText>(this, "spriteText"); } }

    public override string Text
    {
        get { return text; }
        set
        {
            text = value ?? "";
            if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
            spriteText.Text = text;
        }
    }

    // The keyboard closing: the typed text is committed like a tap (delegates, then methodToInvoke).
    public void Commit() { Tap(); }
}

public class UIScrollList : MonoBehaviour, IUIObject
{
    // Called with the list when an item (or a control in it) is tapped.
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public float scrollPosition;

    List<UIListItemContainer> items = new List<UIListItemContainer>();
    EZValueChangedDelegate changeDelegate;

    public IUIListObject SelectedItem { get; set; }
    public IUIListObject LastClickedControl { get; set; }

    // A child object "slider", created when first needed.
    public UISlider slider { get { return EZ.Child<UISlider>(this, "slider"); } }

    void Awake() { EZ.Child<UISlider>(this, "slider"); }

    public int Count { get { Prune(); return items.Count; } }

    public IUIListObject GetItem(int index) { Prune(); return items[index]; }

    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

    public void ScrollListTo(float pos) { scrollPosition = pos; }

    public UIListItemContainer CreateItem(GameObject prefab) { return CreateItem(prefab, Count); }

    // Instantiates the template as an active child item at that position.
    public UIListItemContainer CreateItem(GameObject prefab, int position)
    {
        GameObject go = (GameObject)Engine.InstantiateUnder(prefab, transform);
        go.SetActiveRecursively(true);
        UIListItemContainer c = Container(go);
        Prune();
        items.Insert(Mathf.Clamp(position, 0, items.Count), c);
        return c;
    }

    public void AddItem(GameObject itemGO)
    {
        if ((object)itemGO.transform.parent != (object)transform) itemGO.transform.parent = transform;
        Prune();
        items.Add(Container(itemGO));
    }

    public void RemoveItem(int index, bool destroy)
    {
        Prune();
        UIListItemContainer c = items[index];
        items.RemoveAt(index);
        if (destroy) Destroy(c.gameObject);
    }

    public void ClearList(bool destroy)
    {
        Prune();
        foreach (UIListItemContainer c in items)
            if (destroy) Destroy(c.gameObject);
        items.Clear();
        SelectedItem = null;
        LastClickedControl = null;
    }

    // A tap on item index, or on the control at childPath inside it: sets SelectedItem and
    // LastClickedControl, taps that control (its own delegates), then calls the list's delegate
    // with the list and methodToInvoke on scriptWithMethodToInvoke.
    public void TapItem(int index, string childPath = null)
    {
        Prune();
        UIListItemContainer item = items[index];
        IUIListObject clicked = item;
        AutoSpriteControlBase child = null;
        if (!string.IsNullOrEmpty(childPath))
        {
            Transform t = item.transform.Find(childPath);
            if (t == null) throw new ArgumentException("item " + index + " has no child '" + childPath + "'");
            child = t.GetComponent<AutoSpriteControlBase>();
            if (child == null) throw new ArgumentException("'" + childPath + "' in item " + index + " is not a control");
            clicked = child;
        }
        UIListItem old = SelectedItem as UIListItem;
        if (old != null) old.selected = false;
        SelectedItem = item;
        UIListItem li = item as UIListItem;
        if (li != null) li.selected = true;
        LastClickedControl = clicked;
        if (child != null) child.Tap();
        if (changeDelegate != null) changeDelegate(this);
        EZ.InvokeMethod(scriptWithMethodToInvoke, methodToInvoke, this);
    }

    static UIListItemContainer Container(GameObject go)
    {
        return go.GetComponent<UIListItemContainer>() ?? go.AddComponent<UIListItemContainer>();
    }

    void Prune() { items.RemoveAll(c => c == null); }
}

public class UIManager : MonoBehaviour
{
    static UIManager inst;
    static UIManager() { inst = null; }   // explicit: default-valued initializers are not emitted, and a harness resets state by re-running type initializers

    public int TouchNum;

    // Created on demand.
    public static UIManager instance
    {
        get
        {
            if (inst == null) inst = new GameObject("UIManager").AddComponent<UIManager>();
            return inst;
        }
    }
}
