// The console host: does the Unity player's part. It loads scene "Title" as at launch, runs the frame loop and hands the
// typed commands listed in the README ("wait", "drag", "tap", "press", "type", "key", "show", "quit") to the game, one a line from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly List<string> sLoaded = new List<string>();
    static readonly Dictionary<UILabel, string> sShown = new Dictionary<UILabel, string>();

    public static int Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.BuildScene = name => { sLoaded.Add(name); Scenes.Build(name); };
        EngineHost.LoadAsset = Prefabs.Load;
        EngineHost.Log = text => Console.WriteLine(Short(text));
        Frame(() => SceneManager.LoadScene("Title"));
        for (int i = 0; i < 3; i++) Frame(EngineHost.Step);
        Report();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            bool more = true;
            try { more = Command(a); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
            Report();
            if (!more) break;
        }
        return 0;
    }

    /// <summary>Runs one command; false ends the host.</summary>
    static bool Command(string[] a)
    {
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (a[0])
        {
            case "wait": Frame(() => EngineHost.Run(F(1))); break;
            case "drag":
                var from = new Vector3(F(1), F(2)); var to = new Vector3(F(3), F(4));
                int n = Math.Max(1, (int)Math.Round(0.3f / EngineHost.FrameStep));
                for (int i = 0; i <= n; i++) { EngineHost.SetMouse(true, from + (to - from) * ((float)i / n)); Frame(EngineHost.Step); }
                EngineHost.SetMouse(false, to); Frame(EngineHost.Step);
                break;
            case "tap":
                var at = new Vector3(F(1), F(2));
                EngineHost.SetTouches(new Touch(TouchPhase.Ended, at));
                EngineHost.SetMouse(true, at); Frame(EngineHost.Step);
                EngineHost.SetMouse(false, at); Frame(EngineHost.Step);
                break;
            case "press": Press(a[1], a.Length > 2 ? int.Parse(a[2]) : 1); break;
            case "type": TypeIn(a[1], string.Join(" ", a.Skip(2))); break;
            case "key":
                if (a[1] != "escape") { Console.WriteLine("? key " + a[1]); break; }
                EngineHost.PressKey(KeyCode.Escape); Frame(EngineHost.Step);
                break;
            case "show":
                foreach (var (label, path) in Labels(a.Length > 1 ? a[1] : null)) { Print(path, label.text); sShown[label] = label.text; }
                break;
            case "quit": EngineHost.SendApplicationQuit(); return false;
            default: Console.WriteLine("? " + string.Join(" ", a)); break;
        }
        return !EngineHost.QuitRequested;
    }

    /// <summary>press Type.Method [N]: the N-th active behaviour of that type gets the public parameterless call, then a frame.</summary>
    static void Press(string what, int nth)
    {
        int dot = what.LastIndexOf('.');
        string type = what.Substring(0, dot), method = what.Substring(dot + 1);
        var target = Behaviours().Where(b => IsA(b.GetType(), type)).Skip(nth - 1).FirstOrDefault()
            ?? (Scenes.OuterButtons.Contains(what) ? Scenes.Hidden(type) : null);
        var m = target?.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
        if (m == null) { Console.WriteLine("? no active " + type + " #" + nth + (target == null ? "" : " with " + method + "()")); return; }
        Frame(() => m.Invoke(target, null));
        Frame(EngineHost.Step);
    }

    /// <summary>type Type.field text: the player types into that UIInput (or sets that slider) of the first active Type.</summary>
    static void TypeIn(string what, string text)
    {
        int dot = what.LastIndexOf('.');
        var target = Behaviours().FirstOrDefault(b => IsA(b.GetType(), what.Substring(0, dot)));
        var field = target?.GetType().GetField(what.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(target);
        if (field is UIInput input) input.value = text;
        else if (field is UIProgressBar bar) bar.value = float.Parse(text, CultureInfo.InvariantCulture);
        else Console.WriteLine("? no active " + what + " to type in");
    }

    static bool IsA(Type t, string name)
    {
        for (; t != null; t = t.BaseType) if (t.Name == name) return true;
        return false;
    }

    static IEnumerable<MonoBehaviour> Behaviours() =>
        EngineHost.Roots.Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>());

    /// <summary>Active labels (under objects having a component of the named type, if given), with their paths.</summary>
    static IEnumerable<(UILabel, string)> Labels(string under)
    {
        var roots = under == null ? EngineHost.Roots.Where(r => r.activeInHierarchy).Select(r => r.transform)
            : Behaviours().Where(b => IsA(b.GetType(), under)).Select(b => b.transform).Distinct();
        return roots.SelectMany(r => r.GetComponentsInChildren<UILabel>()).Distinct().Select(l => (l, Path(l.transform)));
    }

    static void Print(string path, string text) => Console.WriteLine(path + ": " + text.Replace("\n", "\\n"));

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>After a command: the scenes it loaded, then every active label whose text changed.</summary>
    static void Report()
    {
        foreach (var s in sLoaded) Console.WriteLine("scene: " + s);
        sLoaded.Clear();
        foreach (var (label, path) in Labels(null))
        {
            if (sShown.TryGetValue(label, out var was) && was == label.text) continue;
            sShown[label] = label.text;
            if (was != null || label.text != "") Print(path, label.text);
        }
        foreach (var gone in sShown.Keys.Where(l => l == null).ToList()) sShown.Remove(gone);
    }

    /// <summary>Runs host-side work; an exception escaping game code is printed, not fatal.</summary>
    static void Frame(Action work)
    {
        try { work(); }
        catch (Exception e) { Console.WriteLine(Short((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).ToString())); }
    }

    /// <summary>One line for an exception text: its first line and the top frame of its stack.</summary>
    static string Short(string text)
    {
        var lines = text.Split('\n');
        var at = lines.Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at "));
        if (at != null && at.Contains(" in ")) at = at.Substring(0, at.IndexOf(" in "));
        return lines[0].Trim() + (at == null ? "" : " " + at);
    }
}
