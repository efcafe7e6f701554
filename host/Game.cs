/*
 * Drives the stub engine from standard input. Start loads MainMenu through Scenes.Build and runs
 * one frame, and then each input line goes to Run. Run either waits in 0.02 s frames, prints state
 * with Show, or calls a method with Click, and it always ends with one more frame. Click invokes a
 * public method on the named active object or one of its components inside Engine.Try, so an
 * exception is printed and the loop goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads MainMenu, then runs one typed line and one frame at a time.
/// </summary>
public static class Game
{
    static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        Time.timeScale = 1;
        // Load calls build, so build must be set before it.
        Engine.build = Scenes.Build;
        Engine.Load("MainMenu");
        // This first frame sends Start and then Update to the menu's live behaviours before any
        // input is read.
        Engine.Frame();
    }

    // OBJECT METHOD [ARG], wait SECONDS or show [OBJECT], then one frame.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A wait counts unscaled 0.02 s frames: wait 1 runs round(1 / 0.02) = 50 of them before
        // the closing frame, and 0.03 gives 2. A single word other than wait or show runs only the
        // closing frame.
        if (words.Length == 0) { }
        else if (words[0] == "wait")
            for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / 0.02f); i > 0; i--) Engine.Frame();
        else if (words[0] == "show") Show(words.Length > 1 ? words[1] : null);
        else if (words.Length > 1) Click(words[0], words[1], words.Skip(2).FirstOrDefault());
        // This frame also carries out any scene load the command asked for, since Frame loads a
        // pending scene at its end.
        Engine.Frame();
    }

    // Calls a public method on the named active object, as a button, trigger or animation event would.
    static void Click(string name, string method, string arg)
    {
        GameObject target = GameObject.Find(name);
        MethodInfo m = null;
        // Components are tried in the order they were added, starting with Transform, and the
        // GameObject itself is tried last. m keeps the method found for the first owner that
        // matches.
        object owner = target?.components.Cast<object>().Append(target).FirstOrDefault(c => (m = Method(c, method, arg)) != null);
        if (target == null) Console.WriteLine(name + ": no such active object");
        else if (target.GetComponent<Button>() is Button b && !b.interactable) Console.WriteLine(name + ": not interactable");
        else if (owner == null) Console.WriteLine(name + ": no method " + method);
        else Engine.Try(() =>
        {
            // A given argument is converted to the single parameter's type, e.g. "3" to int 3 or
            // "true" to bool. With no argument the list is empty.
            object[] args = m.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // An IEnumerator result is started as a coroutine, whose first step runs at once.
            if (m.Invoke(owner, args) is IEnumerator routine) ((MonoBehaviour)owner).StartCoroutine(routine);
        });
    }

    /// <summary>
    /// Overloads with the same parameter count are not told apart: the first one GetMethods returns
    /// wins.
    /// </summary>
    static MethodInfo Method(object owner, string name, string arg) =>
        owner.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1));

    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine("scene " + Engine.scene + ", timeScale " + Time.timeScale + ", saved " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value)));
            foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
                Console.WriteLine("  " + g.name + string.Concat(g.components.Select(State)));
            return;
        }
        // Unlike Click, this also finds inactive objects and marks them (inactive).
        GameObject o = Engine.objects.FirstOrDefault(g => g.name == name);
        if (o == null)
        {
            Console.WriteLine(name + ": no such object");
            return;
        }
        Console.WriteLine(name + (o.activeInHierarchy ? "" : " (inactive)") + ": position " + o.transform.position + ", rotation " + o.transform.rotation.eulerAngles + ", scale " + o.transform.localScale);
        foreach (Component c in o.components.Where(c => !(c is Transform)))
            Console.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields().Select(f => " " + f.Name + "=" + Format(f.GetValue(c)))) + (c is Behaviour b ? " enabled=" + b.enabled : ""));
    }

    static string State(Component c) =>
        c is Text t ? " \"" + t.text + "\"" :
        c is Image i ? " fill=" + i.fillAmount + (i.enabled ? "" : " (off)") :
        c is Button b ? " interactable=" + b.interactable :
        c is Behaviour h ? " " + c.GetType().Name + (h.enabled ? ":on" : ":off") : "";

    /// <summary>
    /// References print as object names, and collections print element by element, e.g. the levels
    /// array as [Level1, Level2, ...].
    /// </summary>
    static string Format(object v) =>
        v is GameObject g ? g.name :
        v is Component c ? c.gameObject.name :
        v is IEnumerable items && !(v is string) ? "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]" :
        v?.ToString() ?? "null";
}
