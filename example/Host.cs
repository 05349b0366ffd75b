// The start of the program: the host does Unity's part for this project on the stand-in engine
// (stubs/UnityEngine). It builds scene "main" with the project's components on the objects that
// carry them, registers the prefabs whose objects carry a project component, loads the scene and
// then reads one command a line from standard input (shared/DESIGN.md lists the commands).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

public static class Host
{
    /// <summary>
    /// Start runs outside the try, so a failure while building the scene ends the program. After
    /// that, each input line is one command. An exception from a command is printed and the loop
    /// reads on. Only "quit" or the end of input stops it.
    /// </summary>
    public static void Main(string[] args)
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Run(line))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // Errors go through Engine.Out, the same writer that dump and the unknown-command
                // message use, so they appear in order with the rest of the output.
                Engine.Out.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Registers the scene and the prefabs, then loads scene "main".
    /// </summary>
    internal static void Start()
    {
        Engine.Reset();
        // LoadScene finds the builder by the name it was registered under, so the two names must
        // match, and registration must come before the load.
        Engine.RegisterScene("main", BuildMain);
        Engine.RegisterPrefab("Members/CallbackUI", BuildCallbackUI());
        Engine.RegisterPrefab("Members/LastWordsParent", BuildLastWordsParent());
        Engine.LoadScene("main");
    }

    /// <summary>
    /// Scene "main": the Canvas and the objects that carry the project's components.
    /// </summary>
    internal static void BuildMain()
    {
        GameObject canvas = Engine.CreateRoot("Canvas");
        canvas.transform.position = new Vector3(375, 667, 0);
        canvas.AddComponent<AudioMgr>();
        canvas.AddComponent<CanvasMgr>();

        Transform start = canvas.transform.Find("Start");
        start.gameObject.AddComponent<MainStart>();
        // Both backgrounds are hidden, and the StartCN and StartEN buttons under each are
        // disabled, so neither start button takes input while hidden.
        foreach (string background in new[] { "Background01", "Background02" })
        {
            start.Find(background).gameObject.SetActive(false);
            start.Find(background + "/StartCN").GetComponent<Button>().enabled = false;
            start.Find(background + "/StartEN").GetComponent<Button>().enabled = false;
        }

        // Each of these panels is switched off before its component is added, so it starts hidden
        // until something activates it.
        Inactive(canvas.transform, "Setting").AddComponent<SettingCtrl>();
        Inactive(canvas.transform, "Loading").AddComponent<LoadingMgr>();
        Inactive(canvas.transform, "Guide").AddComponent<Guide>();

        GameObject grid = Inactive(canvas.transform, "GridParent");
        // Drawn in this order; at rest the idle eagles are drawn above the heroes.
        foreach (string name in new[] { "CloudPar", "upperBG0", "upperBG1", "lowerBG0", "lowerBG1", "Back", "Items",
            "MovingEagles", "HeroParent", "IdleEagles", "FeatherParent", "Tips/Restart" })
        {
            grid.transform.Find(name);
        }
        Hide(grid.transform, "FallenEagle", "FallenShadow", "Huicheng0", "Huicheng1", "WhiteImg", "ScaleImg", "Milestone");
        grid.AddComponent<LayoutCtrl>();
        grid.AddComponent<BezierCtrl>();
        grid.AddComponent<StraightCtrl>();
        // Each of the two heroes gets the Hero layer and a 120 by 160 size before its HeroCollider
        // is added.
        foreach (string name in new[] { "HeroParent/0", "HeroParent/1" })
        {
            GameObject hero = grid.transform.Find(name).gameObject;
            Engine.SetLayer(hero, LayerMask.NameToLayer("Hero"));
            hero.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 160);
            hero.GetComponent<Image>();
            hero.GetComponent<Collider>();
            hero.AddComponent<HeroCollider>();
        }
        foreach (string name in new[] { "Shadow0", "Shadow1", "RotPoint0", "RotPoint1" })
        {
            grid.transform.Find("HeroParent/" + name);
        }
        GameObject snake = grid.transform.Find("Snake").gameObject;
        Engine.SetLayer(snake, LayerMask.NameToLayer("Snake"));
        snake.GetComponent<Collider>();
        snake.AddComponent<SnakeCtrl>();

        GameObject ui = Inactive(canvas.transform, "UI");
        // Children of GameOver are hidden one by one as well as GameOver itself. Hiding a parent
        // leaves its children's own active flags as they were, so without this they would show as
        // soon as GameOver is activated.
        Hide(ui.transform, "Watch", "GameOver", "PauseScene", "ShareInside", "FirstWordsCN", "FirstWordsEN",
            "GameOver/Share", "GameOver/ShareTextCN", "GameOver/ShareTextEN", "GameOver/LastwordsCN",
            "GameOver/LastwordsEN", "GameOver/LastwordsCN/BannedCN", "GameOver/LastwordsEN/BannedEN",
            "GameOver/Connect/LastOver", "GameOver/CliffCN", "GameOver/WearCN", "GameOver/CliffEN", "GameOver/WearEN");
        // Five indices cover three sets. For example, i = 1 hides "Number/Num01",
        // "GameOver/Number/Num01" and "Clothes/0". The "Num0" prefix spells the names only for
        // single-digit i.
        for (int i = 1; i <= 5; i++)
        {
            Hide(ui.transform, "Number/Num0" + i, "GameOver/Number/Num0" + i, "Clothes/" + (i - 1));
        }
        // Frames sit 600 apart along x: i = 0, 1, 2 give -600, 0 and 600, so Frame1 is centred.
        for (int i = 0; i < 3; i++)
        {
            ui.transform.Find("ShareInside/ScrollView/Content/Frame" + i).localPosition = new Vector3(600 * (i - 1), 0, 0);
        }
        // Numbers 1 to 4 are under Hero0BC and 5 to 8 under Hero1BC. For example, i = 5 hides
        // "GameOver/GMBC/People/Hero1BC/Num05".
        for (int i = 1; i <= 8; i++)
        {
            Hide(ui.transform, "GameOver/GMBC/People/Hero" + (i <= 4 ? 0 : 1) + "BC/Num0" + i);
        }
        ui.AddComponent<UICtrl>();
        ui.AddComponent<ShareSDK>();
        ui.AddComponent<RestartMgr>();
        ui.transform.Find("FirstWordsCN").gameObject.AddComponent<HideSelf>();

        Inactive(canvas.transform, "Confirm").AddComponent<Confirm>();
        // CanvasMgr.SetBackGround later finds this child by the name "BackGround" and moves it
        // beside an open panel, so it starts hidden here.
        Hide(canvas.transform, "BackGround");
    }

    /// <summary>
    /// The prefab object is deactivated before CallbackManager is added, so it is registered
    /// hidden, unlike LastWordsParent.
    /// </summary>
    static GameObject BuildCallbackUI()
    {
        GameObject callback = Engine.CreateDetached("CallbackUI");
        callback.transform.Find("Loading").GetComponent<Image>();
        callback.SetActive(false);
        callback.AddComponent<CallbackManager>();
        return callback;
    }

    static GameObject BuildLastWordsParent()
    {
        GameObject danmu = Engine.CreateDetached("LastWordsParent");
        danmu.AddComponent<DanmuMgr>();
        return danmu;
    }

    /// <summary>
    /// Paths are relative to parent and may go down several levels with '/'.
    /// </summary>
    static void Hide(Transform parent, params string[] paths)
    {
        foreach (string path in paths)
        {
            parent.Find(path).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The object is returned so the caller can add a component to it after it is switched off.
    /// </summary>
    static GameObject Inactive(Transform parent, string name)
    {
        GameObject obj = parent.Find(name).gameObject;
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Runs one command line; false after quit.
    /// </summary>
    internal static bool Run(string line)
    {
        // Empty entries are dropped, so repeated spaces never make empty words. A blank line
        // yields no words and is skipped as a success.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "quit":
                return false;
            case "frames":
                // "frames" alone runs one frame, and "frames 3" runs three. Zero or a negative
                // count runs none. A count that is not a number throws, and Main prints the error.
                int count = words.Length > 1 ? int.Parse(words[1]) : 1;
                for (int i = 0; i < count; i++)
                {
                    Engine.Frame();
                }
                break;
            case "send":
                // The words are a path, a message name, and an optional argument. The argument is
                // everything after the third word with its inner spaces kept: "send Canvas/UI Say
                // a b" passes "a b". A missing word throws an index error, which Main prints.
                Engine.Send(Object(words[1]).gameObject, words[2], words.Length > 3 ? Rest(line, 3) : null);
                break;
            case "move":
                Transform moved = Object(words[1]);
                // Only x and y change. The object keeps its z.
                moved.localPosition = new Vector3(Number(words[2]), Number(words[3]), moved.localPosition.z);
                break;
            case "text":
                // The input field gets the rest of the line after the path, or an empty string
                // when nothing follows.
                Object(words[1]).GetComponent<InputField>().text = words.Length > 2 ? Rest(line, 2) : string.Empty;
                break;
            case "touch":
                // "touch moved 5" passes one number. Any phase word other than "moved" or "began"
                // counts as Ended. Each touch runs one frame so it is processed at once.
                if (words[1] == "moved")
                {
                    Engine.SetMoved(Number(words[2]));
                }
                else
                {
                    Engine.SetTouch(words[1] == "began" ? TouchPhase.Began : TouchPhase.Ended,
                        new Vector2(Number(words[2]), Number(words[3])));
                }
                Engine.Frame();
                break;
            case "trigger":
                Engine.Trigger(Object(words[1]).gameObject, Object(words[2]).gameObject);
                break;
            case "active":
                // Only the exact word "true" activates the object. Any other word deactivates it.
                Object(words[1]).gameObject.SetActive(words[2] == "true");
                break;
            case "dump":
                // With a path, only that object's subtree is dumped. Without one, every root is
                // dumped in turn.
                foreach (Transform root in words.Length > 1 ? new[] { Object(words[1]) } : Engine.Roots())
                {
                    Engine.Out.Write(Engine.Dump(root));
                }
                break;
            default:
                Engine.Out.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// A missing object becomes an ArgumentException, which Main prints as "error: no object at "
    /// followed by the path.
    /// </summary>
    static Transform Object(string path)
    {
        Transform found = Engine.FindPath(path);
        if (found == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return found;
    }

    static float Number(string word)
    {
        // The invariant culture makes "1.5" parse the same under any locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Cuts off skip words by dropping everything up to each next space and the spaces after it.
    /// For example, Rest("send a b hello world", 3) gives "hello world". Callers only ask when the
    /// line has more than skip words, so a space is always found.
    /// </summary>
    static string Rest(string line, int skip)
    {
        string rest = line.Trim();
        for (int i = 0; i < skip; i++)
        {
            rest = rest.Substring(rest.IndexOf(' ')).TrimStart();
        }
        return rest;
    }
}
