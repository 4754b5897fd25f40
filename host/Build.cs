// The start's helper for building scene and prefab trees in code: what the engine's scene and
// prefab files would hold.
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    public static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>A named child carrying one component.</summary>
    public static T Child<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Child<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    /// <summary>A button bound to target's method, as a scene file binds it; named as the method unless a name is given.</summary>
    public static Button Button(Object target, string method, Transform parent, string name = null)
    {
        Button b = Child<Button>(name ?? method, parent);
        if (target != null) b.onClick.AddPersistentListener(target, method);
        return b;
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }
}
