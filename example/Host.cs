using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads scene 0, runs the frames at 1/60 s and carries out the typed
/// commands (see README.md).
/// </summary>
public static class Host
{
    const float Dt = 1f / 60f;

    /// <summary>Loads scene 0 and runs its first frame; the scenes are registered first.</summary>
    public static void Start(int? seed, string data, int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        Application.persistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        if (seed.HasValue)
            UnityEngine.Random.InitState(seed.Value);
        SceneManager.LoadScene(0);
        Engine.Frame(Dt);
    }

    /// <summary>Carries out one command; returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
            return "";
        switch (a[0])
        {
            case "wait":
                for (int i = (int)Math.Round(float.Parse(a[1]) * 60); i > 0 && !Engine.quit; i--)
                    Engine.Frame(Dt);
                break;
            case "tap":
                Input.Press(Point(a));
                Engine.Frame(Dt);
                Input.Release();
                Engine.Frame(Dt);
                break;
            case "down":
                Input.Press(Point(a));
                Engine.Frame(Dt);
                break;
            case "move":
                Input.Move(Point(a));
                Engine.Frame(Dt);
                break;
            case "up":
                Input.Release();
                Engine.Frame(Dt);
                break;
            case "click":
                return Click(line.Substring(line.IndexOf(' ') + 1).Trim());
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(a[1]));
                Engine.Frame(Dt);
                break;
            case "screen":
                return Show();
            default:
                return "unknown command: " + a[0] + "\n";
        }
        return "";
    }

    static Vector3 Point(string[] a) => new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0);

    // As the event system does: the object is the selected one for this frame, gets pointer down
    // and up, and its Button's onClick runs when the button is interactable.
    static string Click(string name)
    {
        GameObject target = GameObject.Find(name);
        if (!target)
            return "no active object " + name + "\n";
        // The fade image lies over the whole screen and takes the touches until it has faded in.
        Scr_Fade fade = UnityEngine.Object.FindObjectOfType<Scr_Fade>();
        if (fade && fade.GetComponent<Image>().raycastTarget)
            return "the fade covers the screen\n";
        EventSystem events = EventSystem.current;
        events?.SetSelectedGameObject(target);
        Input.Press(Input.mousePosition);
        PointerEventData data = new PointerEventData(events);
        Button button = target.GetComponent<Button>();
        try
        {
            target.GetComponent<IPointerDownHandler>()?.OnPointerDown(data);
            target.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
            if (button && button.enabled && button.interactable)
                button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        Engine.Frame(Dt);
        Input.Release();
        if (events)
            events.SetSelectedGameObject(null);
        return "";
    }

    // What the player sees: the scene, then each active UI object with its text, its sprite, or
    // "off" for a button that is not interactable.
    static string Show()
    {
        StringBuilder s = new StringBuilder("scene " + Engine.scene + "\n");
        foreach (GameObject o in Engine.Objects.Where(o => o.transform.parent == null))
            Show(o.transform, s);
        return s.ToString();
    }

    static void Show(Transform t, StringBuilder s)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Button button = t.GetComponent<Button>();
        if (t is RectTransform && (text || image || button))
        {
            s.Append(t.name);
            if (text && text.enabled && text.text != "")
                s.Append(' ').Append(text.text);
            if (image && image.sprite)
                s.Append(" [").Append(image.sprite.name).Append(']');
            if (button && !button.interactable)
                s.Append(" off");
            s.Append('\n');
        }
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), s);
    }
}
