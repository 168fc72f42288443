using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The host's part: starts a scene, runs steps of frames with scripted input and prints the screen.
public static class Host
{
    static float frameTime;

    public static void Start(string scene)
    {
        Scenes.Register();
        frameTime = 1 / 60f;
        Engine.Start(scene);
    }

    // "N [KEY ...] [MouseX=v] [MouseY=v] [Scroll=v] [dt=s]": N frames with those keys held.
    public static void Step(string step)
    {
        string[] words = step.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var keys = new List<KeyCode>();
        float mouseX = 0, mouseY = 0, scroll = 0;
        foreach (string word in words[1..])
        {
            string[] pair = word.Split('=');
            float v = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 0;
            switch (pair[0])
            {
                case "MouseX": mouseX = v; break;
                case "MouseY": mouseY = v; break;
                case "Scroll": scroll = v; break;
                case "dt": frameTime = v; break;
                default: keys.Add(Enum.Parse<KeyCode>(word)); break;
            }
        }
        for (int i = 0; i < int.Parse(words[0]) && !Engine.quit; i++)
        {
            Engine.Step(keys.ToArray(), mouseX, mouseY, scroll, frameTime);
        }
    }

    public static GameObject Find(string name)
    {
        return Engine.objects.Find(o => o.name == name);
    }

    // One line for each object: its name, position and what it shows.
    public static void PrintScreen()
    {
        Console.WriteLine("-- t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture));
        foreach (GameObject o in Engine.objects)
        {
            string line = "  " + o.name + " " + Show(o.transform.position);
            if (o.transform.localScale.x != 1 || o.transform.localScale.y != 1 || o.transform.localScale.z != 1)
            {
                line += " scale " + Show(o.transform.localScale);
            }
            if (Vector3.Distance(o.transform.forward, Vector3.forward) + Vector3.Distance(o.transform.up, Vector3.up) > 1e-3f)
            {
                line += " turned " + o.transform.eulerAngles;
            }
            foreach (Component c in o.GetComponentsInChildren<Component>())
            {
                if (c.gameObject != o)
                {
                    continue;
                }
                if (c is TextMesh m) line += " \"" + m.text + "\"";
                if (c is Text t) line += " \"" + t.text + "\" " + t.color;
                if (c is Image i && i.sprite != null) line += " sprite " + i.sprite.name;
                if (c is Renderer r) line += (r.enabled ? "" : " hidden") + " " + r.material.color + (r.material.mainTexture != null ? " texture " + r.material.mainTexture.name : "")
                    + (r.material.mainTextureScale.x != 1 || r.material.mainTextureScale.y != 1 ? " tiling " + r.material.mainTextureScale : "");
                if (c is CanvasGroup g) line += " alpha " + g.alpha;
                if (c is Camera k) line += " size " + k.orthographicSize.ToString("F2", CultureInfo.InvariantCulture);
                if (c is AudioSource a && a.played.Count > 0) line += " played " + a.played.Count + " " + a.played[^1].name;
            }
            Console.WriteLine(line);
        }
    }

    static string Show(Vector3 v) { return "(" + v.x.ToString("F2") + ", " + v.y.ToString("F2") + ", " + v.z.ToString("F2") + ")"; }

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length == 0)
        {
            Scenes.Register();
            Console.WriteLine("usage: SCENE [STEP ...]; scenes: " + string.Join(", ", Engine.scenes.Keys));
            return;
        }
        Start(args[0]);
        PrintScreen();
        foreach (string step in args[1..])
        {
            Console.WriteLine("> " + step);
            Step(step);
            PrintScreen();
            if (Engine.quit)
            {
                Console.WriteLine("(quit)");
                break;
            }
        }
    }

    // Scene building: an object with its place, scale, tag and layer.
    public static GameObject Make(string name, float x, float y, float z, float sx = 1, float sy = 1, float sz = 1, string tag = "Untagged", int layer = 0, GameObject parent = null)
    {
        var o = new GameObject(name) { tag = tag, layer = layer };
        if (parent != null)
        {
            o.transform.parent = parent.transform;
        }
        o.transform.localPosition = new Vector3(x, y, z);
        o.transform.localScale = new Vector3(sx, sy, sz);
        return o;
    }

    public static T Add<T>(GameObject o, Action<T> init = null) where T : Component, new()
    {
        T c = o.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    // Sets an Inspector value that the script keeps private.
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
