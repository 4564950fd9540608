// Small helpers the scene builders share: objects, UI elements and blank placeholders for art and sound.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Object gives the new object a RectTransform when parent is one, so children of UI stay UI;
/// SetParent with worldPositionStays false keeps the child's local values. The component types are
/// added in the order given, and with none only the bare object is made.
/// </summary>
public static class Build
{
    public static GameObject Object(string name, Transform parent = null, params Type[] components)
    {
        bool ui = parent is RectTransform;
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    // Creates (or finds) each part of a '/' path under parent and returns the last one.
    public static GameObject Path(Transform parent, string path)
    {
        foreach (string part in path.Split('/'))
        {
            Transform child = parent.FindChild(part);
            parent = child != null ? child : Object(part, parent).transform;
        }
        return parent.gameObject;
    }

    /// <summary>
    /// The canvas is sized to the screen and centred on it, so a child at local zero sits
    /// mid-screen. It has only a RectTransform (no Canvas component) and no parent.
    /// </summary>
    public static GameObject Canvas(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        go.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        return go;
    }

    /// <summary>
    /// The parent must be a RectTransform, because only then does Object give the child the
    /// RectTransform that the cast needs; under a plain Transform or null, the cast throws.
    /// </summary>
    public static GameObject Ui(Transform parent, string name, float width = 100, float height = 40)
    {
        GameObject go = Object(name, parent);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    public static Text Text(Transform parent, string name, string text = "")
    {
        Text t = Ui(parent, name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// An existing child of that name is reused, so a child already made by Path can become a
    /// button. The Button and the Image are added to it either way, and a null onClick leaves the
    /// button with no listener.
    /// </summary>
    public static Button Button(Transform parent, string name, UnityAction onClick)
    {
        GameObject go = parent.FindChild(name) != null ? parent.FindChild(name).gameObject : Ui(parent, name);
        Button button = go.AddComponent<Button>();
        go.AddComponent<Image>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Panels are screen-sized and start hidden unless active is true. The method returns the added
    /// Animator, not the object.
    /// </summary>
    public static Animator Panel(Transform parent, string name, bool active)
    {
        GameObject go = Ui(parent, name, Screen.width, Screen.height);
        go.SetActive(active);
        return go.AddComponent<Animator>();
    }

    /// <summary>
    /// The placeholder clip has only its length set, one second unless another length is given.
    /// </summary>
    public static AudioClip Clip(float length = 1f)
    {
        return new AudioClip { length = length };
    }

    public static AudioClip[] Clips(int count = 2)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
            clips[i] = Clip();
        return clips;
    }

    /// <summary>
    /// Each source gets its own new one-second clip, not a shared one.
    /// </summary>
    public static AudioSource Sound(GameObject go, float volume = 1f)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip();
        source.volume = volume;
        return source;
    }

    /// <summary>
    /// With trigger true, the box reports overlaps instead of acting as a solid collider.
    /// </summary>
    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }
}
