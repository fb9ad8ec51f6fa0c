// The example, which plays the engine's part: reads one command a line from standard input, lays
// out a scene, steps frames and turns the commands into clicks, presses and drags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into scene changes and simulated input. A command that fails to parse or
/// find its object prints a message and leaves the scene as it was.
/// </summary>
public static class Host
{
    /// <summary>
    /// Input is read until it runs out, when ReadLine returns null. Each line runs to completion
    /// before the next is read, so time passes only through commands that step frames.
    /// </summary>
    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The key joins the verb and the word count. For example, "drag Canvas/0 onto Canvas/1"
        // has four words and becomes "drag/4". A verb given with the wrong number of words reaches
        // the unknown-command message.
        string command = words[0] + "/" + words.Length;
        // A scene name other than shop or game, and a wait whose number doesn't parse as an
        // invariant-culture float, also fall through to the unknown-command message.
        if (command == "scene/2" && words[1] == "shop")
            Scenes.Shop();
        else if (command == "scene/2" && words[1] == "game")
            Scenes.Game();
        else if (command == "show/1")
            foreach (GameObject root in EngineLoop.Roots())
                Show(root);
        else if (command == "wait/2" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            EngineLoop.Run(seconds);
        else if (command == "drag/4" && words[2] == "onto")
        {
            // Both paths are looked up before either is checked, so when both are missing, each
            // prints its own "No object at" line.
            GameObject dragged = Find(words[1]), target = Find(words[3]);
            if (dragged != null && target != null)
                Drag(dragged, target);
        }
        else if (new[] { "show/2", "click/2", "press/2", "release/2" }.Contains(command))
        {
            // Find has already printed why the lookup failed, so nothing more is written here.
            GameObject target = Find(words[1]);
            if (target == null)
                return;
            // Press and release share Pointer; the flag is true only for press.
            if (words[0] == "show")
                Show(target);
            else if (words[0] == "click")
                Click(target);
            else
                Pointer(target, words[0] == "press");
        }
        else
            Console.WriteLine("Unknown command: " + line);
    }

    /// <summary>
    /// Names from the root joined by '/'; a number picks a child by its index. Active objects only.
    /// </summary>
    public static GameObject Find(string path)
    {
        GameObject found = null;
        // Each part searches among the previous object's children, and the first part searches
        // among the roots. For example, "Canvas/TowerButton1/Cost" walks root Canvas, then its
        // child TowerButton1, then that child's Cost; "Canvas/0" takes the canvas's first child.
        foreach (string part in path.Split('/'))
        {
            List<GameObject> candidates = found == null ? EngineLoop.Roots().ToList() : Children(found.transform);
            // A part that parses as an integer is always taken as an index, never as a name. A
            // negative or too-large index gives null, just as an unmatched name does.
            found = int.TryParse(part, out int index)
                ? (index >= 0 && index < candidates.Count ? candidates[index] : null)
                : candidates.FirstOrDefault(c => c.name == part);
            // The check runs after every part, so the walk stops at the first missing or inactive
            // object. It reports the whole path, not the part that failed.
            if (found == null || !found.activeInHierarchy)
            {
                Console.WriteLine("No object at " + path);
                return null;
            }
        }
        return found;
    }

    /// <summary>
    /// Children come in transform order, the order that both Find's indices and Show's printed
    /// numbers follow.
    /// </summary>
    static List<GameObject> Children(Transform parent)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in parent)
            children.Add(child.gameObject);
        return children;
    }

    static List<GameObject> Siblings(GameObject shown)
    {
        // Taking the roots for a parentless object makes the index Show prints the same number
        // Find accepts for that object.
        return shown.transform.parent == null ? EngineLoop.Roots().ToList() : Children(shown.transform.parent);
    }

    /// <summary>The object's button handler, or else OnMouseDown on its scripts; then a frame.</summary>
    static void Click(GameObject target)
    {
        // A UiEvents with a click name takes precedence. Otherwise every script on the object is
        // sent OnMouseDown by name, which is how tiles are clicked.
        UiEvents events = target.GetComponent<UiEvents>();
        if (events != null && events.click != null)
            EngineLoop.Call(events.target, events.click);
        else
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
                EngineLoop.Call(script, "OnMouseDown");
        // Unlike Pointer, a click steps one frame afterwards, so a following show sees the frame
        // after the click.
        EngineLoop.Step();
    }

    /// <summary>Pointer down or up, where an EventTrigger wires them.</summary>
    static void Pointer(GameObject target, bool down)
    {
        UiEvents events = target.GetComponent<UiEvents>();
        // Press reads the down name and release reads the up name. A missing UiEvents or an unset
        // name leads to the message instead of a call.
        string method = events == null ? null : down ? events.down : events.up;
        if (method == null)
            Console.WriteLine(target.name + " takes no pointer down or up");
        else
            EngineLoop.Call(events.target, method);
    }

    /// <summary>Begin drag, drag, drop on the target and end drag, as the EventSystem sends them.</summary>
    static void Drag(GameObject dragged, GameObject target)
    {
        // The delta is the whole move from the dragged object to the target, delivered in a single
        // drag event.
        PointerEventData data = new PointerEventData { pointerDrag = dragged, delta = target.transform.position - dragged.transform.position };
        // An object with no begin-drag handler is refused before any handler of any kind runs.
        if (dragged.GetComponents<IBeginDragHandler>().Length == 0)
        {
            Console.WriteLine(dragged.name + " can't be dragged");
            return;
        }
        foreach (IBeginDragHandler handler in dragged.GetComponents<IBeginDragHandler>())
            EngineLoop.Guard(() => handler.OnBeginDrag(data));
        foreach (IDragHandler handler in dragged.GetComponents<IDragHandler>())
            EngineLoop.Guard(() => handler.OnDrag(data));
        // The raycast is filled in only now, so begin and drag handlers see it empty, while drop
        // and end-drag handlers see the target.
        data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
        foreach (IDropHandler handler in target.GetComponents<IDropHandler>())
            EngineLoop.Guard(() => handler.OnDrop(data));
        foreach (IEndDragHandler handler in dragged.GetComponents<IEndDragHandler>())
            EngineLoop.Guard(() => handler.OnEndDrag(data));
        EngineLoop.Step();
    }

    /// <summary>The active objects as an indented tree, with what the player sees of each.</summary>
    static void Show(GameObject shown, string indent = "")
    {
        // Skipping on activeSelf also skips the whole subtree. Because recursion starts only at
        // shown objects, every ancestor is active too, so children of the inactive Prefabs holder
        // never print.
        if (!shown.activeSelf)
            return;
        string seen = "";
        // Descriptions build up in component order. Images always give their sprite name and add a
        // color unless it is white; renderers and animators appear only when tinted or playing.
        foreach (Component component in shown.GetComponents<Component>())
        {
            if (component is Text text)
                seen += " \"" + text.text + "\"";
            else if (component is TextMeshProUGUI label)
                seen += " \"" + label.text + "\"";
            else if (component is Image image)
                seen += " [" + (image.sprite == null ? "no sprite" : image.sprite.name) + "]" + (image.color == Color.white ? "" : " " + Name(image.color));
            else if (component is Renderer renderer && renderer.material.color != Color.white)
                seen += " " + Name(renderer.material.color);
            else if (component is Animator animator && animator.playing != null)
                seen += " playing " + animator.playing;
        }
        Vector3 position = shown.transform.position;
        // Only roots away from the origin get a position, with at most one decimal. For example,
        // (1, 0, 2.5) prints " at (1, 0, 2.5)". Offsets on children, like the shop lists', never
        // show.
        if (shown.transform.parent == null && position.sqrMagnitude > 0)
            seen += string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#}, {2:0.#})", position.x, position.y, position.z);
        // Each line starts with the sibling index, the number Find takes, then the name. For
        // example: "  2 TowerButton3 …".
        Console.WriteLine(indent + Siblings(shown).IndexOf(shown) + " " + shown.name + seen);
        foreach (Transform child in shown.transform)
            Show(child.gameObject, indent + "  ");
    }

    static string Name(Color color)
    {
        // Only three colors get a name; any other color prints as Color.ToString gives it.
        return color == Color.grey ? "grey" : color == Color.yellow ? "yellow" : color == Color.cyan ? "cyan" : color.ToString();
    }
}
