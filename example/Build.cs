/*
 * Creates GameObjects and fills in their components so that code can build scenes as the editor
 * would. Obj and Ui create an object, parent it under the given transform and set its local
 * position; the other helpers add one component, set its fields and return it, so a caller can
 * store the result in a field in one step. Art makes a fresh asset instance whose only set
 * property is its name; Arts numbers such assets from 1.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers with which the scene builders lay out objects as the editor would. Art is a blank
/// placeholder that carries only its name.
/// </summary>
static class Build
{
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        Place(o, parent, x, y, z);
        return o;
    }

    public static GameObject Ui(string name, Transform parent)
    {
        // The RectTransform is given at creation, so the Text, Image and Button helpers below
        // always get a UI transform.
        GameObject o = new GameObject(name, typeof(RectTransform));
        Place(o, parent, 0, 0, 0);
        return o;
    }

    static void Place(GameObject o, Transform parent, float x, float y, float z)
    {
        if (parent != null)
            o.transform.SetParent(parent, false);
        o.transform.localPosition = new Vector3(x, y, z);
    }

    public static GameObject Off(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    public static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
    public static T[] Arts<T>(string name, int count) where T : UnityEngine.Object, new() =>
        Enumerable.Range(1, count).Select(i => Art<T>(name + i)).ToArray();

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A text with its inner copy as child 0, as the outlined texts are made.</summary>
    public static (Text outer, Text inner) Outlined(string outer, string inner, Transform parent, string text = "")
    {
        Text t = Label(outer, parent, text);
        // The inner label is the first child of a freshly made outer label, so it is child 0. Both
        // labels start with the same text.
        return (t, Label(inner, t.transform, text));
    }

    public static Image Pic(string name, Transform parent, string sprite = null)
    {
        Image i = Ui(name, parent).AddComponent<Image>();
        // Without a sprite name the Image has no sprite, and Host.Show then prints no sprite for
        // it.
        if (sprite != null)
            i.sprite = Art<Sprite>(sprite);
        return i;
    }

    public static Button Btn(string name, Transform parent, string sprite, params UnityAction[] onClick)
    {
        // The Button shares the Image's object, and the listeners are added in the order given.
        Button b = Pic(name, parent, sprite).gameObject.AddComponent<Button>();
        foreach (UnityAction call in onClick)
            b.onClick.AddListener(call);
        return b;
    }

    public static BoxCollider Box(GameObject o, float x, float y, float z, bool trigger = false, float centerZ = 0)
    {
        BoxCollider b = o.AddComponent<BoxCollider>();
        b.size = new Vector3(x, y, z);
        // Only the z of the centre can be offset here.
        b.center = new Vector3(0, 0, centerZ);
        b.isTrigger = trigger;
        return b;
    }

    public static T Mesh<T>(GameObject o, Material material) where T : Renderer
    {
        T r = o.AddComponent<T>();
        r.material = material;
        return r;
    }

    public static Rigidbody Body(GameObject o, float mass, float drag)
    {
        Rigidbody r = o.AddComponent<Rigidbody>();
        r.mass = mass;
        r.drag = drag;
        return r;
    }

    public static Transform Scale(GameObject o, float x, float y, float z)
    {
        o.transform.localScale = new Vector3(x, y, z);
        return o.transform;
    }

    public static ParticleSystem Particles(string name, Transform parent) => Obj(name, parent).AddComponent<ParticleSystem>();
}
