// The host that plays Unity's part: it builds the scene, runs the frame loop and takes typed commands, one a line.
//   click PATH METHOD [ARG]   call a public method of a shown object, as its button does (PATH: A/B/C; a number
//                             picks the child at that index, e.g. AnswerRoot/3)
//   type PATH TEXT            type into an input field
//   back                      press the back key
//   answer EVENT JSON         the Android side's answer to an event, e.g. answer EVENT_WX_LOGIN {"errCode":0,"code":"abc"}
//   wait SECONDS              let game time pass
//   show                      print the screen
//   quit
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scene.Build();
        // Runs the frame loop until it is idle, so whatever the scene's start-up sets going has
        // finished before the first screen is printed.
        Engine.RunUntilIdle();
        Console.WriteLine(Screen());
        string line;
        // The loop ends on a quit request from the engine, at the end of input, or on a typed
        // "quit". A "quit" line is not echoed.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.WriteLine("> " + line);
            string output = Run(line);
            if (output != null) Console.WriteLine(output);
            // Each command is followed by a full settle of the loop, so delayed messages and
            // tweens it starts have run before the next line is read. This is also why "show"
            // prints only after the settle: it then shows the settled state.
            Engine.RunUntilIdle();
            if (line.Trim() == "show") Console.WriteLine(Screen());
        }
    }

    /// <summary>Carries out one command; returns what to print about it, or null.</summary>
    public static string Run(string line)
    {
        // Splits into at most three words, so the last one keeps its spaces. For example, "click
        // A/B Method some text" gives words[2] = "Method some text", which Click splits again.
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        switch (words[0])
        {
            case "show":
                return null;
            case "back":
                Engine.PressKey(KeyCode.Escape);
                return null;
            case "wait":
                // A missing or unparsable number waits one second. For example, "wait abc" waits
                // 1.
                Engine.Wait(words.Length > 1 && float.TryParse(words[1], out var s) ? s : 1f);
                return null;
            case "answer":
                if (words.Length < 3) return "usage: answer EVENT JSON";
                com.pelviza.utils.UtilSystem.Reply(words[1], words[2]);
                return null;
            case "type":
                if (words.Length < 2) return "usage: type PATH TEXT";
                // Find returns null for hidden objects, so only a shown field can be typed into.
                // With no TEXT given, the field is cleared.
                var input = Find(words[1]) is GameObject field ? field.GetComponent<InputField>() : null;
                if (input == null) return "no shown input field: " + words[1];
                input.text = words.Length > 2 ? words[2] : "";
                return null;
            case "click":
                return words.Length < 3 ? "usage: click PATH METHOD [ARG]" : Click(words[1], words[2]);
            default:
                return "unknown command: " + words[0];
        }
    }

    static string Click(string path, string rest)
    {
        var go = Find(path);
        if (go == null) return "no shown object: " + path;
        // Splits the method name from an optional argument at the first space only, so the
        // argument may itself contain spaces.
        var parts = rest.Split(' ', 2);
        foreach (var component in go.GetComponents<MonoBehaviour>())
        {
            // Takes the first public instance method with that name that has at least as many
            // parameters as arguments given (zero or one). Components are tried in GetComponents
            // order, and the first one with a match wins.
            var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == parts[0] && m.GetParameters().Length >= parts.Length - 1);
            if (method == null) continue;
            // The first parameter gets the typed argument converted to its type, when there is
            // one. Every other parameter gets a default: zero or false for value types, null
            // otherwise. For example, "ClickItem 3" on a method taking an int passes 3.
            var args = method.GetParameters().Select((p, i) => i == 0 && parts.Length > 1
                ? Convert.ChangeType(parts[1], p.ParameterType)
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            // A throw inside the called method is logged as its inner exception, so the host keeps
            // running.
            try { method.Invoke(component, args); }
            catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException); }
            return null;
        }
        return path + " has no method " + parts[0];
    }

    /// <summary>A shown object by path; a number in the path picks the child at that index.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        // Only the first path segment is looked up by name in the scene. Later segments are looked
        // up among the current object's children.
        var go = GameObject.Find(parts[0]);
        for (int i = 1; go != null && i < parts.Length; i++)
        {
            var t = go.transform.Find(parts[i]);
            // A child's name is tried first. A number picks a child by index only when no child
            // has that name and the index is in range. For example, AnswerRoot/3 gives the fourth
            // child.
            if (t == null && int.TryParse(parts[i], out var index) && index >= 0 && index < go.transform.childCount)
                t = go.transform.GetChild(index);
            go = t == null ? null : t.gameObject;
        }
        // An object that is found but inactive in the hierarchy counts as not found.
        return go != null && go.activeInHierarchy ? go : null;
    }

    /// <summary>Every open panel with its shown texts and buttons; the game grid as rows of cells, and the tiles.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (Transform panel in GameObject.Find("Canvas").transform)
        {
            // Inactive panels are left out, and so are the objects named Button and Button1.
            if (!panel.gameObject.activeSelf || panel.name == "Button" || panel.name == "Button1") continue;
            sb.AppendLine("== " + panel.name + " ==");
            Texts(panel, sb);
            // Lists the public methods declared on the panel's own component types (not inherited
            // ones) whose names start with Click or OnEvent. These are names that "click PANEL
            // METHOD" can call.
            var actions = panel.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                .Where(m => m.Name.StartsWith("Click") || m.Name.StartsWith("OnEvent")).Select(m => m.Name).Distinct();
            if (actions.Any()) sb.AppendLine("  actions: " + string.Join(" ", actions));
            if (panel.name == "PanelGame") Grid(sb);
        }
        return sb.ToString();
    }

    static void Texts(Transform t, StringBuilder sb)
    {
        // Inactive branches are skipped, and so are GridRoot and AnswerRoot, because Grid prints
        // those itself.
        if (!t.gameObject.activeInHierarchy || t.name == "GridRoot" || t.name == "AnswerRoot") return;
        // A child named Text is labelled by its parent's name. Markup tags are stripped and
        // newlines become spaces, so "<b>A</b>\nB" prints as "A B".
        foreach (var text in t.GetComponents<Text>())
            if (!string.IsNullOrEmpty(text.text)) sb.AppendLine("  " + (t.name == "Text" ? t.parent.name : t.name) + ": " + Regex.Replace(text.text, "<[^>]+>", "").Replace("\n", " "));
        var input = t.GetComponent<InputField>();
        if (input != null) sb.AppendLine("  " + t.name + ": [" + input.text + "]");
        foreach (Transform child in t) Texts(child, sb);
    }

    static void Grid(StringBuilder sb)
    {
        var cells = UIPanelGame.Instance.wordsQuestionItemCom;
        if (cells == null) return;
        sb.AppendLine("  grid (cell x_y; [ ] selected, ( ) filled, !x! wrong, *x* correct):");
        // Rows are printed from the highest y down, so row 0 ends up at the bottom, just above the
        // x numbers.
        for (int y = cells.GetLength(1) - 1; y >= 0; y--)
        {
            sb.Append("  " + y + " ");
            for (int x = 0; x < cells.GetLength(0); x++) sb.Append(Cell(cells[x, y]));
            sb.AppendLine();
        }
        sb.Append("    ");
        for (int x = 0; x < cells.GetLength(0); x++) sb.Append(" " + x + "  ");
        sb.AppendLine();
        // Only active tiles are listed, each as its position in wordsAnswerItemCom, a colon, and
        // its text.
        var tiles = UIPanelGame.Instance.wordsAnswerItemCom.Select((tile, i) => tile.gameObject.activeSelf ? i + ":" + tile.GetText() : null).Where(s => s != null);
        sb.AppendLine("  tiles (AnswerRoot/N): " + string.Join(" ", tiles));
    }

    static string Cell(WordQuestionItemCom cell)
    {
        string w = cell.GetCurrentText();
        switch (cell.GetWordState())
        {
            case WordComState.Normal: return " " + w + " ";
            case WordComState.Correct: return "*" + w + "*";
            // A blank in a selected state gets square brackets. WrongSelected therefore shows as
            // [x], not !x!. None and any other state print as a dot.
            case WordComState.UnSelected: return " ＿ ";
            case WordComState.SelectedEmpty: return "[＿]";
            case WordComState.Finished: return "(" + w + ")";
            case WordComState.Wrong: return "!" + w + "!";
            case WordComState.WrongSelected: return "[" + w + "]";
            default: return "  . ";
        }
    }
}
