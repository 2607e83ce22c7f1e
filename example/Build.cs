// The host's part: what the game's scene and prefab files would hold, built in code.
using UnityEngine;

public static class Build
{
    // A new object, under parent when given, at a local position.
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // A new object holding one component.
    public static T Obj<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    // A button: a tk2dUIItem sending its messages to target (its own object when null).
    public static tk2dUIItem Button(GameObject go, GameObject target, string onClick, string onDown = "", string onRelease = "")
    {
        tk2dUIItem item = go.GetComponent<tk2dUIItem>() ?? go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = onClick ?? "";
        item.SendMessageOnDownMethodName = onDown ?? "";
        item.SendMessageOnReleaseMethodName = onRelease ?? "";
        return item;
    }

    // A named child button of parent calling target's method on click.
    public static tk2dUIItem Button(string name, GameObject parent, GameObject target, string onClick)
    {
        return Button(Obj(name, parent), target, onClick);
    }

    // A box collider of the given size.
    public static BoxCollider Box(GameObject go, float width, float height, float depth = 1)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }
}
