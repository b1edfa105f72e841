// The engine's part: boots the scene tables, turns typed commands into input, contacts and time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;

public static class Host
{
    /// <summary>
    /// Invariant culture makes "0.5" parse, and every number that show prints use a dot, whatever
    /// the machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Clearing the scene and prefab tables before the three Register calls means a second Boot
    /// keeps no old builders. It then loads the title scene and runs one frame.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.Scenes.Clear();
        Engine.Prefabs.Clear();
        MenuScenes.Register();
        DriveScene.Register();
        DinoScenes.Register();
        SceneManager.LoadScene("title");
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command per line until the reader returns null at the end of input. Exec reports
    /// its own errors, so a bad line does not stop the lines after it.
    /// </summary>
    public static void RunScript(TextReader reader)
    {
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            Exec(line);
        }
    }

    public static void Exec(string line)
    {
        // Text from '#' on is dropped, and a null separator splits on any whitespace. So "tap
        // Map2 # open" gives the words tap and Map2, and a blank or comment-only line gives none.
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            // Only the command word is lowered; names and message words keep their case. A missing
            // argument throws IndexOutOfRangeException and an unreadable number throws
            // FormatException; both are printed below and the script goes on.
            Command(w[0].ToLowerInvariant(), w);
        }
        catch (Exception e)
        {
            Engine.Print("error " + e.GetType().Name + ": " + e.Message);
        }
    }

    static void Command(string cmd, string[] w)
    {
        GameObject a, b;
        switch (cmd)
        {
            case "load":
                SceneManager.LoadScene(w[1]);
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(Num(w[1]));
                break;
            case "press":
                if ((a = Need(w[1])) == null) return;
                Press(a);
                break;
            case "release":
                Input.FingerUp();
                Engine.Frame();
                break;
            case "tap":
                if ((a = Need(w[1])) == null) return;
                Press(a);
                Engine.Frame();
                // Reuses release for the finger-up and its frame, so a tap spans three frames: the
                // press, one held frame, and the release.
                Command("release", w);
                break;
            case "touch":
                Input.FingerDown(new Vector2(Num(w[1]), Num(w[2])));
                Engine.Frame();
                break;
            case "move":
                Input.FingerMove(new Vector2(Num(w[1]), Num(w[2])));
                Engine.Frame();
                break;
            case "enter":
            case "stay":
            case "exit":
            case "hit":
            case "part":
                // Both names must resolve. Need prints the missing one and the command ends
                // without running a frame.
                if ((a = Need(w[1])) == null || (b = Need(w[2])) == null) return;
                Contact(cmd, a, b);
                Engine.Frame();
                break;
            case "seen":
            case "unseen":
                if ((a = Need(w[1])) == null) return;
                // Sends Unity's visibility callbacks directly; no receiver is required, so objects
                // without them are unaffected.
                a.SendMessage(cmd == "seen" ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
                Engine.Frame();
                break;
            case "put":
                if ((a = Need(w[1])) == null) return;
                // Only x and y change; z is kept, so the object keeps its depth.
                a.transform.position = new Vector3(Num(w[2]), Num(w[3]), a.transform.position.z);
                Engine.Frame();
                break;
            case "send":
                if ((a = Need(w[1])) == null) return;
                // A fourth word becomes the single argument, typed by Arg, and any words after it
                // are ignored. Without it, the message is sent with no argument and without
                // DontRequireReceiver.
                if (w.Length > 3) a.SendMessage(w[2], Arg(w[3]));
                else a.SendMessage(w[2]);
                Engine.Frame();
                break;
            case "show":
                if ((a = Need(w[1])) == null) return;
                Engine.Print(Show(a));
                break;
            case "data":
                // Reading App.MgrData creates the App object and its data component if they do not
                // exist yet.
                MgrData d = App.MgrData;
                Engine.Print(string.Format("data car={0} {1} scene={2} dinosaur={3} {4} unlocked={5}",
                    d.m_CarNum, d.m_CarName, d.m_SceneName, d.m_DinosaurNum, d.m_DinosaurName, App.MgrUnlock.IsUnlocked));
                break;
            default:
                Engine.Print("unknown command " + cmd);
                break;
        }
    }

    static void Press(GameObject go)
    {
        // The press lands at the object's screen point under Camera.main, and the object itself is
        // passed too. With no main camera this throws, and Exec reports it.
        Input.FingerDown(Camera.main.WorldToScreenPoint(go.transform.position), go);
        Engine.Frame();
    }

    static void Contact(string cmd, GameObject a, GameObject b)
    {
        Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
        if (ca == null || cb == null)
        {
            Engine.Print("no collider on " + (ca == null ? a.name : b.name));
            return;
        }
        // As in Unity, a collider that is off or on an inactive object makes no contact.
        if (!ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy)
        {
            // When both sides are off, a is the one named.
            Engine.Print("no contact: " + (ca.enabled && a.activeInHierarchy ? b.name : a.name) + " is off");
            return;
        }
        // enter, stay and exit map to trigger messages and hit maps to collision enter; any other
        // word, here only part, maps to collision exit.
        string message = cmd == "enter" ? "OnTriggerEnter2D" : cmd == "stay" ? "OnTriggerStay2D" : cmd == "exit" ? "OnTriggerExit2D"
            : cmd == "hit" ? "OnCollisionEnter2D" : "OnCollisionExit2D";
        bool collision = cmd == "hit" || cmd == "part";
        // Each side is told about the other: triggers get the other collider, and collisions get a
        // Collision2D built on it.
        Deliver(ca, message, collision ? (object)new Collision2D(cb) : cb);
        Deliver(cb, message, collision ? (object)new Collision2D(ca) : ca);
    }

    // Unity sends contact messages to the collider's object and to its body's object.
    static void Deliver(Collider2D c, string message, object arg)
    {
        c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        Rigidbody2D body = c.attachedRigidbody;
        // Without this check, a body on the collider's own object would receive the message twice.
        if (body != null && body.gameObject != c.gameObject)
            body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    static GameObject Need(string name)
    {
        GameObject go = Find(name);
        if (go == null) Engine.Print("no object " + name);
        return go;
    }

    // A name or a path; active objects first, then inactive ones.
    public static GameObject Find(string name)
    {
        // GameObject.Find sees only active objects, so inactive ones are reached by the
        // depth-first walk below over the active scene's roots.
        GameObject go = GameObject.Find(name);
        if (go != null) return go;
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Transform t = Search(root.transform, name);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static Transform Search(Transform t, string name)
    {
        if (t.name == name) return t;
        // A path like "Maps/Map3" matches at the root named Maps and is finished by
        // Transform.Find, which also finds inactive children.
        Transform path = name.Contains("/") && name.StartsWith(t.name + "/") ? t.Find(name.Substring(t.name.Length + 1)) : null;
        if (path != null) return path;
        foreach (Transform child in t)
        {
            Transform found = Search(child, name);
            if (found != null) return found;
        }
        return null;
    }

    static string Show(GameObject go)
    {
        Transform t = go.transform;
        StringBuilder s = new StringBuilder();
        // The 0.## formats drop trailing zeros, so a position of 1.5, 2 prints as (1.5, 2).
        s.AppendFormat(Inv, "{0} active={1} pos=({2:0.##}, {3:0.##}) scale=({4:0.##}, {5:0.##}) rot={6:0.#}",
            go.name, go.activeInHierarchy, t.position.x, t.position.y, t.localScale.x, t.localScale.y, t.eulerAngles.z);
        // When the object has no sprite or skeleton of its own, one on a child is used, even an
        // inactive child.
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>() ?? go.GetComponentInChildren<SpriteRenderer>(true);
        if (sr != null) s.AppendFormat(Inv, " color=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", sr.color.r, sr.color.g, sr.color.b, sr.color.a);
        SkeletonAnimation sa = go.GetComponent<SkeletonAnimation>() ?? go.GetComponentInChildren<SkeletonAnimation>(true);
        if (sa != null) s.Append(" anim=" + sa.AnimationName);
        Animator an = go.GetComponent<Animator>();
        if (an != null) s.Append(" animator=" + an.stateName);
        Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
        if (rb != null) s.AppendFormat(Inv, " vel=({0:0.##}, {1:0.##}) spin={2:0.#}", rb.velocity.x, rb.velocity.y, rb.angularVelocity);
        return s.ToString();
    }

    static float Num(string s)
    {
        return float.Parse(s, Inv);
    }

    static object Arg(string s)
    {
        int i;
        float f;
        // Integers are tried first, so "3" is sent as an int, "3.5" as a float and "Map2" as a
        // string.
        if (int.TryParse(s, NumberStyles.Integer, Inv, out i)) return i;
        if (float.TryParse(s, NumberStyles.Float, Inv, out f)) return f;
        return s;
    }
}
