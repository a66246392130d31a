// The host's input: each typed line becomes a touch, a key, a physics report or a look at the
// screen, and a frame runs after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Commands
{
    /// <summary>Registers the scenes, loads Menu and runs the frames until it shows.</summary>
    public static void Start()
    {
        struck.Clear();
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        EngineHost.Frame();
        EngineHost.Frame();
    }

    /// <summary>Runs one typed line; false once the player quits.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        int frames = 1;
        switch (words[0])
        {
            case "click": Click(argument); break;
            case "slide":
                int split = argument.LastIndexOf(' ');
                Find<Slider>(argument.Substring(0, split)).Last().value = Number(argument.Substring(split + 1));
                break;
            case "pointer":
                string[] xy = argument.Split(' ');
                CrossPlatformInputManager.SetAxis("Mouse X", Number(xy[0]));
                CrossPlatformInputManager.SetAxis("Mouse Y", Number(xy[1]));
                break;
            case "press": CrossPlatformInputManager.SetButtonDown(argument); break;
            case "release": CrossPlatformInputManager.SetButtonUp(argument); break;
            case "key": Input.Tap((KeyCode)Enum.Parse(typeof(KeyCode), argument, true)); break;
            case "hit": Hit(argument); break;
            case "touch": Touch(argument); break;
            case "wait": frames = (int)Math.Round(Number(argument) * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30)); break;
            case "screen": Screen(); break;
            case "quit": Application.Quit(); return false;
            case "": break;
            default: Console.WriteLine("unknown line: " + line); break;
        }
        for (int i = 0; i < frames; i++) EngineHost.Frame();
        return true;
    }

    /// <summary>The active button named label or showing it; of several, the one drawn last.</summary>
    private static void Click(string label)
    {
        Button button = Ordered<Button>().LastOrDefault(b => b.name == label || Texts(b.gameObject).Contains(label));
        if (button == null) Console.WriteLine("no button " + label);
        else if (!button.interactable) Console.WriteLine(label + " is locked");
        else button.onClick.Invoke();
    }

    /// <summary>Thrown weapons that have struck something; one that glanced off keeps falling.</summary>
    private static readonly HashSet<Weapon> struck = new HashSet<Weapon>();

    /// <summary>The flying weapon strikes the collider name; a weak point's trigger comes first, then the
    /// collider that carries it.</summary>
    private static void Hit(string name)
    {
        struck.RemoveWhere(w => !w || w.Rb2D.isKinematic);
        Weapon weapon = Ordered<Weapon>().FirstOrDefault(w => !w.Rb2D.isKinematic && !struck.Contains(w));
        if (weapon == null) { Console.WriteLine("no weapon is flying"); return; }
        struck.Add(weapon);
        Collider2D collider = Nearest(name, weapon.transform.position)?.GetComponent<Collider2D>();
        if (collider == null) { Console.WriteLine("nothing named " + name); return; }
        if (collider.CompareTag("Weak Point"))
        {
            weapon.gameObject.SendMessage("OnTriggerEnter2D", collider);
            for (Transform t = collider.transform.parent; t != null; t = t.parent)
                if (t.GetComponent<Collider2D>() is Collider2D c && !c.isTrigger) { collider = c; break; }
        }
        Transform edge = weapon.edges[0].transform;
        Collision2D collision = new Collision2D(collider, (Vector2)(edge.position + edge.right * 0.1f), (Vector2)(edge.right * -1f));
        edge.gameObject.SendMessage("OnCollisionEnter2D", collision);
        weapon.gameObject.SendMessage("OnCollisionEnter2D", collision);
    }

    /// <summary>The player enters the trigger name nearest to it.</summary>
    private static void Touch(string name)
    {
        GameObject player = Ordered<Collider2D>().Select(c => c.gameObject).FirstOrDefault(go => go.CompareTag("Player"));
        GameObject trigger = player == null ? null : Nearest(name, player.transform.position);
        if (trigger == null) Console.WriteLine("no player or nothing named " + name);
        else trigger.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
    }

    /// <summary>Prints every active text, button (with its lock and check marks), slider, popup and playing sound.</summary>
    private static void Screen()
    {
        foreach (GameObject go in Ordered())
        {
            if (go.GetComponent<Button>() is Button button)
                Console.WriteLine("button " + string.Join(" / ", Texts(go).DefaultIfEmpty(go.name))
                    + (button.interactable ? "" : " (locked)") + Mark(go, "Lock", " [lock]") + Mark(go, "Checked", " [selected]"));
            else if (go.GetComponent<Text>() is Text text && text.text != "" && go.transform.parent.GetComponent<Button>() == null)
                Console.WriteLine("text " + go.name + ": " + text.text);
            else if (go.GetComponent<Slider>() is Slider slider)
                Console.WriteLine("slider " + go.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
            else if (go.GetComponent<TextMesh>() is TextMesh popup)
                Console.WriteLine("popup " + popup.text);
            else if (go.GetComponent<AudioSource>() is AudioSource source && source.isPlaying)
                Console.WriteLine("sound " + source.clip.name);
        }
    }

    private static string Mark(GameObject go, string sibling, string mark)
    {
        Transform parent = go.transform.parent;
        for (int i = 0; parent != null && i < parent.childCount; i++)
            if (parent.GetChild(i).name == sibling && parent.GetChild(i).gameObject.activeInHierarchy) return mark;
        return "";
    }

    private static IEnumerable<string> Texts(GameObject go)
    {
        return go.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "");
    }

    private static GameObject Nearest(string name, Vector3 to)
    {
        return Ordered().Where(go => go.name == name || go.name == name + "(Clone)")
            .OrderBy(go => Vector2.SqrMagnitude(go.transform.position - to)).FirstOrDefault();
    }

    private static IEnumerable<T> Find<T>(string name) where T : Component { return Ordered<T>().Where(c => c.name == name); }
    private static IEnumerable<T> Ordered<T>() { return Ordered().SelectMany(go => go.GetComponents<T>()); }

    /// <summary>The active objects, each before its children, in the order they are drawn.</summary>
    private static IEnumerable<GameObject> Ordered()
    {
        return EngineHost.LiveObjects().Where(go => go.transform.parent == null).SelectMany(go => Tree(go.transform));
    }

    private static IEnumerable<GameObject> Tree(Transform t)
    {
        if (!t.gameObject.activeSelf) yield break;
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (GameObject go in Tree(t.GetChild(i))) yield return go;
    }

    private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
