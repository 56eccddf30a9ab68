/*
 * Parses and runs one line of a small text command language that drives the running game without
 * real input. The first word of the line selects an action and the remaining words are its
 * arguments. Commands that target an object find it by name through ActiveObjects and Matches,
 * which walk the active hierarchy depth-first and accept slash-separated ancestor paths. The
 * command then either sends UI pointer events straight to the handlers on that object or invokes a
 * public method on it by reflection. Most commands call Host.Frame after acting, and Show prints
 * the active hierarchy with annotations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public static class Commands
{
    /// <summary>
    /// The line must hold at least one word, since words[0] is read unconditionally, and Program
    /// skips blank lines before calling. rest keeps everything after the command word, spaces
    /// included, so click, scene and show accept names with spaces, while the other commands read
    /// single-word arguments by position.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // Numbers are parsed with the invariant culture, so "0.5" means half a second
                // whatever the machine's locale.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Input.Tap();
                Host.Frame();
                Host.Frame();
                break;
            case "click":
                Click(rest);
                Host.Frame();
                break;
            case "swipe":
                Swipe(new Vector2(Parse(words[1]), Parse(words[2])), new Vector2(Parse(words[3]), Parse(words[4])));
                break;
            case "drag":
                // The name may contain spaces, and the last two words are the target point. For
                // "drag Hero Icon 100 200", words has five entries, so Join takes the two starting
                // at index 1 to give "Hero Icon", with x = 100 and y = 200.
                Drag(string.Join(" ", words, 1, words.Length - 3), Parse(words[words.Length - 2]), Parse(words[words.Length - 1]));
                Host.Frame();
                break;
            case "key":
                // Enum.Parse here is case-sensitive and expects a KeyCode member name such as
                // Space.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Host.Frame();
                break;
            case "scene":
                SceneManager.LoadScene(rest);
                Host.Frame();
                break;
            case "play":
                Game.Play();
                Host.Frame();
                break;
            case "call":
                // words[1] is the object path and words[2] the method name, and every later word
                // is passed as a string argument.
                Call(words[1], words[2], words.Skip(3).ToArray());
                Host.Frame();
                break;
            case "show":
                Show(rest);
                break;
            case "prefs":
                // Prints the raw file that Program pointed PlayerPrefs at, or an empty JSON object
                // when that file does not exist yet.
                Console.WriteLine(File.Exists(PlayerPrefs.filePath) ? File.ReadAllText(PlayerPrefs.filePath) : "{}");
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    static float Parse(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Yields the active objects in depth-first pre-order, starting from the roots in
    /// Host.AllActive order. Roots are pushed reversed and children last-to-first, so the stack
    /// pops them in their original order. An inactive object is skipped together with its whole
    /// subtree, because its children are pushed only after the check. The walk is lazy, so
    /// FirstOrDefault callers stop at the first hit.
    /// </summary>
    public static IEnumerable<Transform> ActiveObjects()
    {
        var stack = new Stack<Transform>(Host.AllActive().Select(x => x.transform).Reverse());
        while (stack.Count > 0)
        {
            Transform current = stack.Pop();
            if (!current.gameObject.activeInHierarchy)
                continue;
            yield return current;
            for (int i = current.childCount - 1; i >= 0; --i)
                stack.Push(current.GetChild(i));
        }
    }

    public static GameObject Find(string name)
    {
        // Takes the first match in depth-first order, so with duplicate names the object earlier
        // in the hierarchy wins. A path such as "StateNormal/RestartButton" narrows the search.
        Transform found = ActiveObjects().FirstOrDefault(x => Matches(x, name));
        if (found == null)
            Console.WriteLine("No active object named " + name);
        return found != null ? found.gameObject : null;
    }

    /// <summary>
    /// Matches when the last segment equals the object's own name and the earlier segments appear
    /// among its ancestors in the same order, with unrelated ancestors allowed between them. For
    /// "A/B/C", i starts at 1. An object C whose parents read X, B, Y, A going upward matches B (i
    /// becomes 0), then A (i becomes -1), and passes. A single name leaves i at -1 and compares
    /// only the name.
    /// </summary>
    static bool Matches(Transform current, string path)
    {
        string[] names = path.Split('/');
        int i = names.Length - 2;
        for (Transform node = current.parent; node != null && i >= 0; node = node.parent)
            if (node.name == names[i])
                i--;
        return current.name == names[names.Length - 1] && i < 0;
    }

    public static void Click(string name)
    {
        // NPUI gets the first chance, and when it reports the press as handled no scene object is
        // searched.
        if (NPUI.Press(name))
            return;
        // The fallback finds a Button whose first Text, on itself or a child, shows exactly the
        // given string, so a button can be clicked by its caption.
        Transform found = ActiveObjects().FirstOrDefault(x => Matches(x, name))
            ?? ActiveObjects().FirstOrDefault(x => x.GetComponent<Button>() != null && x.GetComponentInChildren<Text>()?.text == name);
        // When both searches fail, Find repeats the path search only to print the not-found
        // message and return null.
        GameObject target = found != null ? found.gameObject : Find(name);
        if (target == null)
            return;
        Button button = target.GetComponent<Button>();
        // A non-interactable button is only reported, and the pointer events below are still sent.
        if (button != null && !button.interactable)
            Console.WriteLine(name + " is not interactable");
        Vector2 at = target.transform.position;
        var eventData = new PointerEventData(null) { position = at, pressPosition = at, pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = at } };
        // The events go down, then up, then click, all with the same data, using the target's
        // world position as the screen point.
        foreach (IPointerDownHandler handler in Handlers<IPointerDownHandler>(target))
            handler.OnPointerDown(eventData);
        foreach (IPointerUpHandler handler in Handlers<IPointerUpHandler>(target))
            handler.OnPointerUp(eventData);
        foreach (IPointerClickHandler handler in Handlers<IPointerClickHandler>(target))
            handler.OnPointerClick(eventData);
    }

    /// <summary>
    /// Mimics event bubbling by walking up from the target. It returns all T components of the
    /// first object, itself or an ancestor, that has any, or an empty array when nothing on the
    /// path does.
    /// </summary>
    static T[] Handlers<T>(GameObject target)
    {
        for (Transform current = target.transform; current != null; current = current.parent)
            if (current.GetComponents<T>().Length > 0)
                return current.GetComponents<T>();
        return new T[0];
    }

    // A finger pressed at one screen point, moved over a few frames and lifted at the other.
    static void Swipe(Vector2 from, Vector2 to)
    {
        const int steps = 10;
        // Eleven samples are taken at t = 0, 0.1 … 1.0, so i = 5 is the midpoint, and only the
        // first sample passes true.
        for (int i = 0; i <= steps; ++i)
            Input.Hold(Vector2.Lerp(from, to, i / (float)steps), i == 0);
        // Twelve frames run after all samples are given.
        for (int i = 0; i <= steps + 1; ++i)
            Host.Frame();
    }

    /// <summary>
    /// Unlike Click, handlers are taken from the target itself only, not from its ancestors. The
    /// sequence is pointer down, then ten drag steps with begin-drag on the first, then end drag,
    /// then pointer up. Host.Frame runs after each step, and x and y are the end point in the same
    /// space as the target's position.
    /// </summary>
    public static void Drag(string name, float x, float y)
    {
        GameObject target = Find(name);
        if (target == null)
            return;
        Vector3 start = target.transform.position;
        var eventData = new PointerEventData(null) { position = start, pressPosition = start };
        foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
            handler.OnPointerDown(eventData);
        const int steps = 10;
        for (int i = 1; i <= steps; ++i)
        {
            // start is a Vector3 whose z is dropped here. Going from (0,0) toward (100,200), step
            // 1 lands at (10,20).
            Vector2 position = Vector2.Lerp(start, new Vector2(x, y), i / (float)steps);
            // delta is taken before position is overwritten, so it holds this step's movement,
            // which is (10,20) on every step in that example.
            eventData.delta = position - eventData.position;
            eventData.position = position;
            eventData.pointerCurrentRaycast = new RaycastResult { screenPosition = position };
            if (i == 1)
                foreach (IBeginDragHandler handler in target.GetComponents<IBeginDragHandler>())
                    handler.OnBeginDrag(eventData);
            foreach (IDragHandler handler in target.GetComponents<IDragHandler>())
                handler.OnDrag(eventData);
            Host.Frame();
        }
        foreach (IEndDragHandler handler in target.GetComponents<IEndDragHandler>())
            handler.OnEndDrag(eventData);
        foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
            handler.OnPointerUp(eventData);
    }

    /// <summary>
    /// Uses the first component, in GetComponents order, that has a public instance method of that
    /// name with exactly args.Length parameters. Each string is converted to its parameter type
    /// with the invariant culture. A non-null return value is printed, and a void method returns
    /// null from Invoke, so it prints nothing.
    /// </summary>
    public static void Call(string name, string method, string[] args)
    {
        GameObject target = Find(name);
        if (target == null)
            return;
        foreach (Component component in target.GetComponents<Component>())
        {
            MethodInfo info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (info == null)
                continue;
            object[] values = info.GetParameters()
                .Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try
            {
                object result = info.Invoke(component, values);
                if (result != null)
                    Console.WriteLine(result);
            }
            catch (TargetInvocationException e)
            {
                // Exceptions thrown inside the called method arrive wrapped, so the inner one is
                // logged. Either way, the search stops after the first matching component.
                Debug.LogException(e.InnerException);
            }
            return;
        }
        Console.WriteLine("No method " + method + " on " + name);
    }

    public static void Show(string name)
    {
        // An empty name prints every root from Host.AllActive and then lists the open NPUI
        // dialogs. Otherwise each active object matching the path is printed with its subtree,
        // starting at depth 0.
        IEnumerable<Transform> roots = string.IsNullOrEmpty(name)
            ? Host.AllActive().Select(x => x.transform)
            : ActiveObjects().Where(x => Matches(x, name));
        foreach (Transform root in roots)
            Show(root, 0);
        if (string.IsNullOrEmpty(name))
            foreach (var dialog in NPUI.openDialogs)
                Console.WriteLine("Dialog: " + dialog);
    }

    static void Show(Transform current, int depth)
    {
        // Inactive objects and objects with any hide flag set are left out together with all their
        // children.
        if (!current.gameObject.activeInHierarchy || current.gameObject.hideFlags != HideFlags.None)
            return;
        string line = new string(' ', depth * 2) + current.name;
        Text text = current.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            line += " \"" + text.text + "\"";
        Button button = current.GetComponent<Button>();
        if (button != null)
            line += button.interactable ? " [button]" : " [button, not interactable]";
        Image image = current.GetComponent<Image>();
        // An Image with alpha below one half is marked dim.
        if (image != null && image.color.a < 0.5f)
            line += " (dim)";
        SkeletonGraphic graphic = current.GetComponent<SkeletonGraphic>();
        // A skin name is shown only when the skeleton is valid and wears a skin other than the
        // default one.
        if (graphic != null && graphic.IsValid && graphic.Skeleton.Skin != null && graphic.Skeleton.Skin.Name != SkeletonDataAsset.DefaultSkinName)
            line += " (" + graphic.Skeleton.Skin.Name + ")";
        SkeletonAnimation animation = current.GetComponent<SkeletonAnimation>();
        if (animation != null && !string.IsNullOrEmpty(animation.AnimationName))
            line += " (" + animation.AnimationName + ")";
        // The angle is rounded first and then reduced modulo 360, so 90.4 prints as 90, while
        // 359.6 rounds to 360, becomes 0 and is not shown. RectTransforms are left out.
        float turned = Mathf.Round(current.localEulerAngles.z) % 360;
        if (turned != 0 && !(current is RectTransform))
            line += " (turned " + turned + ")";
        Console.WriteLine(line);
        foreach (Transform child in current)
            Show(child, depth + 1);
    }
}
