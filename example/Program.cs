// The start: plays the host's part. Builds the scene, runs the player a frame at a time and reads
// typed commands from standard input (see README): click, type, open, show, quit.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads commands until input ends or "quit". After each handled command it runs one more player
/// frame, so what that frame does happens before the next command is read.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        SceneBuilder.Build();
        // One frame runs over the built scene before the ready prompt, so it has run before the
        // first command.
        Player.RunFrame();
        Console.WriteLine("ready: click <path> <Method> | type <path> <text> | open <Prefab> | show | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo, so a command
            // script can carry its own comments.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            // "quit" leaves the loop before Run, so no frame runs after it.
            if (line == "quit")
                break;
            Run(line);
            Player.RunFrame();
        }
    }

    private static void Run(string line)
    {
        // The limit of 3 keeps the rest of the line, spaces included, in words[2], so "type
        // Panel/inputName John Smith" sets the text "John Smith". The line is already trimmed and
        // not empty, so words[0] always exists.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "show":
                foreach (GameObject root in Player.Roots)
                    Show(root, root.name, 0);
                return;
            // "open" with no name, or with extra words, fails the guard and ends at "unknown
            // command".
            case "open" when words.Length == 2:
                // Names with no registered prefab are reported here instead of being passed to
                // OpenUIPrefab.
                if (Resources.Load("Prefabs/UI/" + words[1]) == null)
                    Console.WriteLine("no prefab " + words[1]);
                else
                    UIManager.OpenUIPrefab(words[1]);
                return;
            // Both cases share one body. If either guard fails, the command falls through to
            // "unknown command".
            case "click" when words.Length == 3:
            case "type" when words.Length == 3:
                GameObject target = Find(words[1]);
                if (target == null)
                    Console.WriteLine("no object at " + words[1]);
                else if (words[0] == "type")
                    TypeText(target, words[1], words[2]);
                else
                    Click(target, words[2]);
                return;
        }
        Console.WriteLine("unknown command: " + line);
    }

    /// <summary>Calls the method as the button's onClick would: on the object or the nearest parent that has it.</summary>
    private static void Click(GameObject target, string method)
    {
        // Walks from the target up through its parents. The first component with a public,
        // parameterless instance method of that name is invoked, and nothing after it is tried.
        for (Transform at = target.transform; at != null; at = at.parent)
        {
            foreach (MonoBehaviour component in at.gameObject.GetComponents<MonoBehaviour>())
            {
                // Type.EmptyTypes matches only the parameterless overload, so a method that takes
                // arguments is skipped even when its name matches.
                MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (info == null)
                    continue;
                try
                {
                    info.Invoke(component, null);
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the called method is logged and does not end the
                    // command loop. It still counts as found, so the "no method" line is not
                    // printed.
                    Debug.LogError(method + ": " + e.InnerException);
                }
                return;
            }
        }
        Console.WriteLine("no method " + method + " on " + target.name + " or its parents");
    }

    private static void TypeText(GameObject target, string path, string text)
    {
        // Looks only on the target itself, not on its parents as Click does.
        InputField input = target.GetComponent<InputField>();
        if (input == null)
            Console.WriteLine("no input field at " + path);
        else
            input.text = text;
    }

    /// <summary>An active object by path of names; "(Clone)" may be left off, and "name[i]" picks the i-th of that name.</summary>
    private static GameObject Find(string path)
    {
        // Holds the candidates for the current path segment, starting with the scene roots.
        List<Transform> level = new List<Transform>();
        foreach (GameObject root in Player.Roots)
            level.Add(root.transform);
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int index = 0;
            int bracket = part.IndexOf('[');
            // A suffix is read as an index only if '[' is not the first character, the part ends
            // in ']' and the number parses. Otherwise the whole part is the name and index is 0.
            // For example, "Cash[1]" searches for "Cash" with index 1, while "Cash[x]" searches
            // for the literal name "Cash[x]".
            if (bracket > 0 && part.EndsWith("]") && int.TryParse(part.Substring(bracket + 1, part.Length - bracket - 2), out index))
                name = part.Substring(0, bracket);
            found = null;
            foreach (Transform t in level)
            {
                // index is decremented only on active name matches, so index 1 takes the second
                // active match; inactive objects are neither matched nor counted.
                if (t.gameObject.activeSelf && (t.name == name || t.name == name + "(Clone)") && index-- == 0)
                {
                    found = t;
                    break;
                }
            }
            // Any segment without a match ends the search with null.
            if (found == null)
                return null;
            // The next segment is searched only among the children of this match.
            level.Clear();
            for (int i = 0; i < found.childCount; i++)
                level.Add(found.GetChild(i));
        }
        return found.gameObject;
    }

    private static void Show(GameObject go, string label, int depth)
    {
        // An inactive object is not printed, and neither is anything under it.
        if (!go.activeSelf)
            return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + label);
        foreach (MonoBehaviour component in go.GetComponents<MonoBehaviour>())
        {
            // Components are listed in GetComponents order. Buttons are left out, and other
            // non-widget components appear by their type name.
            if (component is Text text)
                line.Append(" \"" + text.text + "\"");
            else if (component is InputField input)
                line.Append(" [input \"" + input.text + "\"]");
            else if (component is Image image)
                line.Append(image.sprite ? " [image " + image.sprite.name + "]" : " [image]");
            else if (!(component is Button))
                line.Append(" <" + component.GetType().Name + ">");
        }
        Console.WriteLine(line);
        // Counts active siblings by name, as Find does, so a printed label can be pasted into a
        // path. For three active "Item" children the labels are "Item", "Item[1]" and "Item[2]".
        Dictionary<string, int> seen = new Dictionary<string, int>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform child = go.transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            int count;
            seen.TryGetValue(child.name, out count);
            seen[child.name] = count + 1;
            Show(child.gameObject, count == 0 ? child.name : child.name + "[" + count + "]", depth + 1);
        }
    }
}
