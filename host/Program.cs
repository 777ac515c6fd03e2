// The start: plays the Unity player's part. It builds the objects that the game's scene holds,
// runs frames at a fixed step and reads one command a line from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // When GAME_SEED holds an integer, UnityEngine.Random is seeded with it so that random
        // draws repeat from run to run; unset or empty leaves the engine's own seed.
        var seed = Environment.GetEnvironmentVariable("GAME_SEED");
        if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.InitState(int.Parse(seed));
        BuildScene();
        // One frame is stepped after the scene is wired and before the first command, so the scene
        // has already updated once when commands begin.
        EngineLoop.Step();
        string line;
        // Reads until end of input; blank lines and lines starting with # are skipped, and each
        // command is echoed after "> " so the output shows which command printed what.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // quit leaves the loop without running anything, and OnApplicationQuit is sent after
            // the loop whether it ended here or at end of input.
            if (line == "quit") break;
            Run(line);
        }
        EngineLoop.SendToAll("OnApplicationQuit");
    }

    /// <summary>The objects that the opening scene holds, wired as the editor would.</summary>
    static void BuildScene()
    {
        // Inactive while wired, as a scene's objects are before they wake.
        var app = new GameObject("GameApp");
        app.SetActive(false);
        var uiRoot = new GameObject("UIRoot");
        uiRoot.AddComponent<RectTransform>();
        uiRoot.transform.SetParent(app.transform);
        var uiCamera = new GameObject("UICamera");
        uiCamera.transform.SetParent(app.transform);
        var font = new GameObject("FontText");
        font.transform.SetParent(app.transform);
        var gameApp = app.AddComponent<GameApp>();
        gameApp.UIRoot = uiRoot.transform;
        gameApp.UICamera = uiCamera.AddComponent<Camera>();
        gameApp.fontText = font.AddComponent<Text>();
        gameApp.ListDontDestroyObj.Add(uiRoot);
        gameApp.ListDontDestroyObj.Add(uiCamera);

        var player = new GameObject("Player");
        player.SetActive(false);
        player.transform.position = new Vector3(0, -1, 0);
        player.AddComponent<Rigidbody>();
        var collider = new GameObject("Collider");
        collider.transform.SetParent(player.transform);
        var box = collider.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.3f, 0.3f, 0.3f);
        collider.AddComponent<ElementColliderTrigger>();
        var trail = new GameObject("Trail");
        trail.transform.SetParent(player.transform);

        var cameraObj = new GameObject("Main Camera");
        cameraObj.SetActive(false);
        cameraObj.transform.position = new Vector3(0, 0, -10);
        cameraObj.AddComponent<Camera>();
        var bg = new GameObject("bg");
        bg.transform.SetParent(cameraObj.transform);
        bg.SetActive(false);
        var follow = cameraObj.AddComponent<FixedFollowCamera>();
        follow.target = player.transform;
        follow.bg = bg.AddComponent<SpriteRenderer>();
        follow.tweenColor = bg.AddComponent<TweenColor>();
        follow.tweenColor.from = new Color(0, 0, 0, 0);
        follow.tweenColor.to = Color.black;
        follow.tweenColor.duration = 0.25f;
        follow.tweenColor.enabled = false;

        var control = player.AddComponent<PlayerControl>();
        // StartPos copies the position set on the player above, so that assignment has to come
        // first.
        control.StartPos = player.transform.position;
        control.ColliderStartPos = Vector3.zero;
        control.moveSpeed = 5f;
        control.FollowCamera = follow;
        control.objTrail = trail;

        // The roots are activated only now, after every field is set, so their Awake and OnEnable
        // see a fully wired scene; app wakes first, then player, then camera.
        foreach (var root in new[] { app, player, cameraObj }) root.SetActive(true);
    }

    static void Run(string line)
    {
        // The command word comes first and the rest of the line is one argument; a bare command
        // gets an empty argument.
        var parts = line.Split(' ', 2);
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                // Seconds become whole frames at the fixed step, rounded to the nearest: if
                // FixedStep were 0.02, wait 0.5 runs 25 frames, and a wait far below one step runs
                // none.
                int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / EngineLoop.FixedStep);
                for (int i = 0; i < frames; i++) EngineLoop.Step();
                break;
            case "tap":
                // A tap is finger 0 touching down for exactly one frame; the touch list is emptied
                // right after.
                EngineLoop.SetTouches(new Touch { phase = TouchPhase.Began, fingerId = 0 });
                EngineLoop.Step();
                EngineLoop.SetTouches();
                break;
            case "click":
                Click(arg);
                break;
            case "drag":
                // The last space splits the path from dx, so the path may hold spaces: drag Scroll
                // View 300 drags Scroll View by 300.
                int split = arg.LastIndexOf(' ');
                Drag(arg.Substring(0, split).Trim(), float.Parse(arg.Substring(split + 1), CultureInfo.InvariantCulture));
                break;
            // Both pause and resume send OnApplicationPause before OnApplicationFocus; resume also
            // steps a frame so the game runs once after it.
            case "pause":
                EngineLoop.SendToAll("OnApplicationPause", true);
                EngineLoop.SendToAll("OnApplicationFocus", false);
                break;
            case "resume":
                EngineLoop.SendToAll("OnApplicationPause", false);
                EngineLoop.SendToAll("OnApplicationFocus", true);
                EngineLoop.Step();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>Open views: active canvases carrying a view, top-most first.</summary>
    static List<Canvas> Views()
    {
        // Only active canvases are found, since GetComponentsInChildren skips inactive objects by
        // default; a canvas counts as a view only with a UIBase beside it, and the stable sort
        // keeps scene order among equal sortingOrder values.
        return EngineLoop.Roots().SelectMany(r => r.GetComponentsInChildren<Canvas>())
            .Where(c => c.GetComponent<UIBase>() != null)
            .OrderByDescending(c => c.sortingOrder).ToList();
    }

    /// <summary>
    /// Joins the names from t up to view, view itself left out, with /; t must lie under view, and
    /// t equal to view gives an empty path.
    /// </summary>
    static string PathIn(Transform view, Transform t)
    {
        var names = new List<string>();
        for (; t != view; t = t.parent) names.Insert(0, t.name);
        return string.Join("/", names);
    }

    /// <summary>The path ends with the wanted name, and the wanted parents stand above it in order.</summary>
    static bool Matches(string path, string wanted)
    {
        // Greedy bottom-up match: the path Panel/Group/btnOk matches Panel/btnOk, since Group is
        // passed over and Panel is found, but not Group/Panel/btnOk, because Group lies below
        // Panel in the path and is never found above it.
        var have = path.Split('/');
        var want = wanted.Split('/');
        if (have[have.Length - 1] != want[want.Length - 1]) return false;
        int w = want.Length - 2;
        for (int h = have.Length - 2; h >= 0 && w >= 0; h--)
        {
            if (have[h] == want[w]) w--;
        }
        return w < 0;
    }

    /// <summary>Components under a view, leaving out the other views nested in it.</summary>
    static IEnumerable<T> Own<T>(Canvas view) where T : Component
    {
        // A component stays if its nearest canvas is this view, or a plain canvas without a
        // UIBase, which still belongs to the view; GetComponentInParent starts at the component's
        // own object.
        return view.GetComponentsInChildren<T>().Where(c => c.GetComponentInParent<Canvas>() == view
            || c.GetComponentInParent<Canvas>().GetComponent<UIBase>() == null);
    }

    static void Click(string path)
    {
        foreach (var view in Views())
        {
            // Views are tried top-most first, and within one view the first interactable match in
            // hierarchy order wins.
            var button = Own<Button>(view).FirstOrDefault(b => b.interactable && Matches(PathIn(view.transform, b.transform), path));
            if (button != null)
            {
                // A mask drawn over the button takes the whole click, as it would take the touch
                // in the game: no handler is invoked and no frame runs.
                var mask = MaskOver(view, button.transform);
                if (mask != null)
                {
                    Console.WriteLine("click stopped by " + PathIn(view.transform, mask));
                    return;
                }
                // As the event system does, an exception in a click handler is logged and the run goes on.
                try { button.onClick.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                EngineLoop.Step();
                return;
            }
        }
        Console.WriteLine("no active button: " + path);
    }

    /// <summary>
    /// An active mask image (pic...Mask) of the view drawn after the button, which catches the touch
    /// in the game; the button itself and its parents are left out.
    /// </summary>
    static Transform MaskOver(Canvas view, Transform button)
    {
        // Depth-first hierarchy order is the order UI draws in, so a later index than the button's
        // means drawn over it.
        var order = Own<Transform>(view).ToList();
        int after = order.IndexOf(button);
        return Own<Image>(view).Where(i => i.enabled).Select(i => i.transform).FirstOrDefault(t => t.name.StartsWith("pic")
            && t.name.EndsWith("Mask") && order.IndexOf(t) > after && !Above(t, button));
    }

    static bool Above(Transform parent, Transform t)
    {
        for (; t != null; t = t.parent)
            if (t == parent) return true;
        return false;
    }

    static void Drag(string path, float dx)
    {
        foreach (var view in Views())
        {
            // Takes the first object of the top-most view whose path matches, button or not;
            // handlers come only from components on that object itself.
            var target = Own<Transform>(view).FirstOrDefault(t => Matches(PathIn(view.transform, t), path));
            if (target == null) continue;
            var data = new PointerEventData(null) { delta = new Vector2(dx, 0) };
            foreach (var h in target.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            foreach (var h in target.GetComponents<IDragHandler>()) h.OnDrag(data);
            // One frame runs between drag and end, and another after end, so per-frame code sees
            // the dragged state before the release and again after it.
            EngineLoop.Step();
            foreach (var h in target.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
            EngineLoop.Step();
            return;
        }
        Console.WriteLine("no active object: " + path);
    }

    static void Show()
    {
        foreach (var view in Views())
        {
            // Prints each view's type and order, then its non-empty texts with newlines flattened
            // to spaces, then its interactable buttons, all as paths inside the view.
            Console.WriteLine("[" + view.GetComponent<UIBase>().GetType().Name + "] order " + view.sortingOrder);
            foreach (var text in Own<Text>(view).Where(t => !string.IsNullOrEmpty(t.text)))
                Console.WriteLine("  " + PathIn(view.transform, text.transform) + ": " + text.text.Replace("\n", " "));
            foreach (var button in Own<Button>(view).Where(b => b.interactable))
                Console.WriteLine("  button " + PathIn(view.transform, button.transform));
        }
        // The world line lists the names of active MapItems under every root, then the x and y of
        // the player and the main camera at two decimals in the invariant culture.
        var maps = EngineLoop.Roots().SelectMany(r => r.GetComponentsInChildren<MapItem>()).Select(m => m.name);
        var p = PlayerControl.Instance.transform.position;
        var c = Camera.main.transform.position;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "world: player ({0:0.00}, {1:0.00}) camera ({2:0.00}, {3:0.00}) maps [{4}]",
            p.x, p.y, c.x, c.y, string.Join(", ", maps)));
    }
}
