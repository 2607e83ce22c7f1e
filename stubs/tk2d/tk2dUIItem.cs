// Stand-in for 2D Toolkit (tk2d): a UI button that sends its down, click and release messages to its target, with itself as argument.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    // Raised on a click (the toggle buttons listen to it).
    public event Action OnClick;

    // Host: the pointer goes down on the button.
    public void SimulateDown()
    {
        if (!Pressable()) return;
        Send(SendMessageOnDownMethodName);
    }

    // Host: the pointer is released off the button (release, no click).
    public void SimulateRelease()
    {
        if (!Pressable()) return;
        Send(SendMessageOnReleaseMethodName);
    }

    // Host: a whole press on the button.
    public void SimulateClick()
    {
        if (!Pressable()) return;
        Send(SendMessageOnDownMethodName);
        if (OnClick != null) OnClick();
        Send(SendMessageOnClickMethodName);
        Send(SendMessageOnReleaseMethodName);
    }

    private bool Pressable()
    {
        return tk2dUIManager.Instance.enabled && enabled && gameObject.activeInHierarchy;
    }

    private void Send(string methodName)
    {
        if (string.IsNullOrEmpty(methodName)) return;
        GameObject target = sendMessageTarget != null ? sendMessageTarget : gameObject;
        target.SendMessage(methodName, this);
    }
}

// The UI manager: while it is disabled no button takes a press.
public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager instance;

    public static tk2dUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("tk2dUIManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<tk2dUIManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null) instance = this;
    }
}

// A button that can be switched off (Enabled false): its tk2dUIItem takes no press.
public class tk2dUIHoverDisabledItem : MonoBehaviour
{
    public bool Enabled
    {
        get { tk2dUIItem item = GetComponent<tk2dUIItem>(); return item != null && item.enabled; }
        set { tk2dUIItem item = GetComponent<tk2dUIItem>(); if (item != null) item.enabled = value; }
    }
}

// A toggle button of a tk2dUIToggleButtonGroup: a click on the tk2dUIItem of its object selects it.
public class tk2dUIToggleButton : MonoBehaviour
{
    public bool IsOn;
    public event Action<tk2dUIToggleButton> OnToggle;

    void Awake()
    {
        tk2dUIItem item = GetComponent<tk2dUIItem>();
        if (item != null) item.OnClick += () => { if (OnToggle != null) OnToggle(this); };
    }
}

// A group of toggle buttons of which one is selected; the host lists them in toggleBtns.
public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    public tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
    private int selectedIndex;

    void Awake()
    {
        foreach (tk2dUIToggleButton button in toggleBtns)
            button.OnToggle += b => SelectedIndex = Array.IndexOf(toggleBtns, b);
        SelectedIndex = selectedIndex;
    }

    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            selectedIndex = value;
            for (int i = 0; i < toggleBtns.Length; i++) toggleBtns[i].IsOn = i == value;
        }
    }

    public tk2dUIToggleButton SelectedToggleButton
    {
        get { return selectedIndex >= 0 && selectedIndex < toggleBtns.Length ? toggleBtns[selectedIndex] : null; }
    }
}

// A scrollable area: Value is the scroll position from 0 to 1.
public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField] private float value;

    public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}
