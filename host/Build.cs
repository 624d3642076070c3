// The engine host's part for this game: small helpers that lay out scene objects and assets in code.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    /// <summary>A scene object (or, with no device current, an asset) under its parent.</summary>
    public static GameObject Make(string name, string tag = null, GameObject parent = null, bool ui = false)
    {
        var g = new GameObject(name, ui);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParentLocal(parent.transform);
        return g;
    }

    public static T With<T>(this GameObject g, Action<T> set = null) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static GameObject At(this GameObject g, float x, float y, float z)
    {
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static Canvas Canvas(string name, string tag = null) { return Make(name, tag, null, true).With<Canvas>(); }

    /// <summary>A UI image named and tagged alike, as the scenes' buttons are.</summary>
    public static Image Image(Component parent, string name, string tag = null)
    {
        return Make(name, tag ?? name, parent.gameObject, true).With<Image>();
    }

    public static Text Text(Component parent, string name, string tag = null, string text = "")
    {
        return Make(name, tag ?? name, parent.gameObject, true).With<Text>(t => t.text = text);
    }

    public static Sprite Sprite(string name) { return new Sprite { name = name }; }

    public static AudioSource Sound(GameObject g, string clip, float length = 1f, bool loop = false)
    {
        return g.With<AudioSource>(s => { s.clip = new AudioClip { name = clip, length = length }; s.loop = loop; });
    }

    /// <summary>A trigger or solid the cars can touch.</summary>
    public static GameObject Zone(string name, string tag, GameObject parent = null)
    {
        GameObject g = Make(name, tag, parent);
        g.With<BoxCollider>();
        return g;
    }
}
