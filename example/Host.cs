/*
 * Simulates the engine for a text-driven run of the game. Load wipes every object and builds one
 * level's object tree, filling empty inspector fields by reflection. Run then turns each command
 * into a click, touch, key, wait, level load or a message sent by name, and Show prints the active
 * tree. Load, Frame and Run share the static main script, the started set and the collider
 * counter, and Load resets all three. Load must run before Run, because fill, send and Show rely
 * on the main script and the objects Load creates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part: builds the scene of a level ("GamePanel", the map, or a mission's scene, the
/// HUD) with its objects and their inspector fields, runs Start and the frames, and delivers the
/// messages, clicks, touches and keys. Other levels are only named.
/// </summary>
public static class Host
{
    /// <summary>
    /// Simulated seconds per frame. Key, wait and touch commands advance time in steps of this
    /// size.
    /// </summary>
    public const float FRAME = 0.1f;
    /// <summary>
    /// Finds both public and private instance methods, so a private Start, Update or message
    /// handler is still called.
    /// </summary>
    private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // The scene's main script: GameEntry or SnipUIManager.
    public static MonoBehaviour main;
    /// <summary>
    /// Inactive holder created by each Load. Objects parented here never get Update from Frame and
    /// never appear in Show, because their holder is inactive.
    /// </summary>
    private static GameObject prefabs;
    /// <summary>
    /// Counts colliders placed since the last Load, so each new collider takes the next slot along
    /// the bottom row.
    /// </summary>
    private static int colliderCount;
    /// <summary>
    /// Behaviours whose Start has already run. Add returns false for one already in the set, so
    /// Start runs at most once per behaviour until Load clears the set.
    /// </summary>
    private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

    // The component an inspector field's object needs, by the field's name.
    private static readonly Dictionary<string, Type> needs = new Dictionary<string, Type>
    {
        { "mapButton", typeof(DebugMapButton) },
        { "killAllMapButton", typeof(MapButton) },
        { "protectMapButton", typeof(MapButton) },
        { "bossMapButton", typeof(MapButton) },
        { "timeLimitMapButton", typeof(MapButton) },
        { "missionInfoObject", typeof(MissionInfoController) },
        { "specialOffObject", typeof(SpecialOffPopupController) },
        { "dailyTaskObject", typeof(DailyTaskViewController) },
        { "onlineRewardObject", typeof(OnlineRewardsViewController) },
        { "endlessSniperMissionGameObject", typeof(EndlessSniperMissionViewController) },
        { "luckOfMoneyGameObject", typeof(LuckOfMoneyController) },
        { "onemaoGiftPanel", typeof(GiftDialogController) },
        { "bigGiftPanel", typeof(GiftDialogController) },
        { "commendweaponPanel", typeof(CommendWeaponDialogCtrl) },
        { "dailyTaskBtn", typeof(TweenScale) },
        { "onlineRewardBtn", typeof(TweenRotation) },
        { "debugMapButtonPanel", typeof(UIGrid) },
        { "btfire", typeof(TweenScale) },
        { "grenadeBtnObject", typeof(UIButtonMessage) },
        { "pauseUI", typeof(SnipUIPauseManager) },
        { "flyGoldOriginal", typeof(FlyingGoldController) },
    };

    // Fields that hold prefabs, kept under an inactive holder as assets are; objects that start hidden;
    // objects with a collider on the NGUI layer.
    private static readonly string[] prefabNames = ("mapButton killAllMapButton protectMapButton bossMapButton timeLimitMapButton missionInfoObject specialOffObject "
        + "dailyTaskObject onlineRewardObject endlessSniperMissionGameObject luckOfMoneyGameObject panelHint pauseUI warningObject flyGoldOriginal").Split(' ');
    /// <summary>
    /// These objects are deactivated at the end of make, after their own fields and buttons have
    /// been built under them, so the game's code can later turn them on with SetActive.
    /// </summary>
    private static readonly string[] hidden = ("fromFirstLoadObject newWeaponNotification profilePanel onemaoGiftPanel bigGiftPanel commendweaponPanel debugMissionGameObject "
        + "loadingObject eventMask pushNotificationObject successSignObject failedSignObject newZombieTypeController luckOfAmmoNotify Msg fade arrow "
        + "headShotUIController killStreakUIController dogBitController leftClaw rightClaw missionNotificationController").Split(' ');
    /// <summary>
    /// itemSlots0 and itemSlots1 are the names fill gives to the two elements of an array field
    /// named itemSlots.
    /// </summary>
    private static readonly string[] colliders = "fireBtn reloadBtn aimBtn grenadeBtnObject itemSlots0 itemSlots1".Split(' ');

    // The buttons of each panel, each named by the message it sends to the panel.
    private static readonly Dictionary<Type, string> buttons = new Dictionary<Type, string>
    {
        { typeof(MissionInfoController), "OnStart OnClose" },
        { typeof(NewWeaponNotification), "OnEquip" },
        { typeof(GiftDialogController), "OnBuy OnClose" },
        { typeof(CommendWeaponDialogCtrl), "OnClose" },
        { typeof(SpecialOffPopupController), "OnBuy OnClose" },
        { typeof(DailyTaskViewController), "OnCollect OnClose" },
        { typeof(OnlineRewardsViewController), "OnCollect OnClose" },
        { typeof(EndlessSniperMissionViewController), "OnStart OnClose" },
        { typeof(LuckOfMoneyController), "OnCollect" },
        { typeof(SnipUIPauseManager), "OnContinue OnExit OnSound OnMusic OnLeftHand" },
        { typeof(NewZombieTypeController), "OnClose" },
    };

    /// <summary>
    /// True when the endless mission or any listed mission uses a scene of this name. Load and Run
    /// build only these levels and GamePanel.
    /// </summary>
    public static bool isMissionScene(string level)
    {
        StaticMissionContent content = GameSetting.GetInstance().staticMissionContent;
        return content.endlessMission.scen == level || Array.Exists(content.missions, m => m.scen == level);
    }

    /// <summary>
    /// Clears the scene and builds the level's, then runs Start. Returns the main script, or null for
    /// a level this project doesn't hold.
    /// </summary>
    public static MonoBehaviour Load(string level)
    {
        // Inactive objects and the old prefab holder are destroyed too, so nothing from the
        // previous level receives frames or messages.
        foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            Object.Destroy(go);
        }
        started.Clear();
        // The name is set and no load is left pending before anything is built, so scripts and
        // Show see the new level.
        Application.loadedLevelName = level;
        Application.isLoadingLevel = false;
        main = null;
        colliderCount = 0;
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The UI camera exists before any script's Start runs below.
        GameObject camera = new GameObject("UICamera");
        UICamera.mainCamera = camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();

        if (level == "GamePanel")
        {
            // As the main script, GameEntry gets every empty field filled, including fields of the
            // game's own types, each as a child of its root. The tutorials controller becomes a
            // separate root object.
            fill(build(typeof(GameEntry)), main.transform);
            make(typeof(PlayerTutorialsController), "PlayerTutorials", null);
        }
        else if (isMissionScene(level))
        {
            // A nextMission already chosen for this scene, such as the endless mission picked by
            // its popup, is kept. Otherwise the first listed mission with this scene is taken.
            if (LevelController.nextMission == null || LevelController.nextMission.scen != level)
            {
                LevelController.nextMission = Array.Find(GameSetting.GetInstance().staticMissionContent.missions, m => m.scen == level);
            }
            SnipUIManager snip = (SnipUIManager)build(typeof(SnipUIManager));
            Transform root = snip.transform;
            // The player receives the item messages; the hurt fade and the hand side sit on the HUD.
            snip.playerPropsManager = (PlayerPropsManager)make(typeof(PlayerPropsManager), "Player", null);
            snip.itemMessageReciever = snip.playerPropsManager.gameObject;
            snip.hurtFadeController = snip.gameObject.AddComponent<HurtFadeController>();
            // On a script other than main, fill only fills fields of engine types. The manager's
            // hurtFadeController field is already set, so fill(snip) below leaves it alone.
            fill(snip.hurtFadeController, root);
            fill(snip, root);
            // fill created this object under its field name btfire. Renaming it lets click:fireBtn
            // and Show use fireBtn. Its collider is added here because make checked the colliders
            // list against btfire.
            snip.btfire.name = "fireBtn";
            addCollider(snip.btfire);
            // grenadeBtnObject got its UIButtonMessage through needs. Pointing that message at the
            // manager makes a click on the button reach it.
            snip.grenadeBtnObject.GetComponent<UIButtonMessage>().target = snip.gameObject;
            make(typeof(UILabel), "label", snip.Msg.transform);
            // Reload and aim are not inspector fields, so they are added here as buttons that send
            // OnReload and OnAim to the manager. They then take the next two collider slots.
            GameObject reload = addButton("reloadBtn", "OnReload", snip.gameObject, root);
            GameObject aim = addButton("aimBtn", "OnAim", snip.gameObject, root);
            addCollider(reload);
            addCollider(aim);
            snip.gameObject.AddComponent<LeftRightUIController>().transforms = new Transform[] { snip.btfire.transform, aim.transform };
        }
        // Runs Start once on each enabled behaviour built above. Add marks each one, so the next
        // Frame does not start it again.
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (b.enabled && started.Add(b))
            {
                call(b, "Start");
            }
        }
        // Null for a level that is neither GamePanel nor a mission scene. In that case only the
        // camera and the prefab holder were built.
        return main;
    }

    /// <summary>
    /// The root is named after the script type. It is recorded as main before any fill, because
    /// fill compares field types with main's type.
    /// </summary>
    private static MonoBehaviour build(Type mainType)
    {
        GameObject root = new GameObject(mainType.Name);
        main = (MonoBehaviour)root.AddComponent(mainType);
        return main;
    }

    /// <summary>
    /// Gives each empty inspector field an object of its own under the parent. A field of the main
    /// script's type gets the main script; on other scripts, fields of the game's own types are left
    /// for the code to set.
    /// </summary>
    private static void fill(Component c, Transform parent)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // For an array field, the element type decides whether and how the field is filled.
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Skips fields that are already set and fields whose type is not an object, component
            // or clip, such as an int or a string.
            if (f.GetValue(c) != null || !(type == typeof(GameObject) || type == typeof(AudioClip) || typeof(Component).IsAssignableFrom(type)))
            {
                continue;
            }
            // A field of the main script's own type is pointed back at it instead of getting a new
            // object.
            if (type == main.GetType())
            {
                f.SetValue(c, main);
            }
            else if (c == main || type.Assembly != typeof(GameEntry).Assembly)
            {
                if (f.FieldType.IsArray)
                {
                    // Arrays get two elements. For example, a field itemSlots gets objects
                    // itemSlots0 and itemSlots1 at indices 0 and 1.
                    Array array = Array.CreateInstance(type, 2);
                    for (int i = 0; i < array.Length; ++i)
                    {
                        array.SetValue(make(type, f.Name + i, parent), i);
                    }
                    f.SetValue(c, array);
                }
                else
                {
                    f.SetValue(c, make(type, f.Name, parent));
                }
            }
        }
    }

    /// <summary>
    /// Creates the object for one field and returns a GameObject, a component or a clip, matching
    /// the field's type.
    /// </summary>
    private static object make(Type type, string name, Transform parent)
    {
        if (type == typeof(AudioClip))
        {
            // A clip is not a scene object, so it gets no parent and no further setup.
            return new AudioClip { name = name };
        }
        GameObject go = new GameObject(name);
        go.transform.parent = Array.IndexOf(prefabNames, name) >= 0 ? prefabs.transform : parent;
        // The component from needs is added first, so the lookup below can reuse it when it fits
        // the field's type.
        if (needs.ContainsKey(name))
        {
            go.AddComponent(needs[name]);
        }
        // Trace: if the field missionInfoObject is of type GameObject, it goes under the prefab
        // holder and gets MissionInfoController. No component is added for the field itself, and
        // the GameObject is returned.
        Component made = type == typeof(Transform) ? go.transform : Array.Find(go.GetComponents<Component>(), type.IsInstanceOfType);
        if (made == null && type != typeof(GameObject))
        {
            made = go.AddComponent(type);
        }
        // Game scripts on the new object get their own fields filled under it, recursively. None
        // of them is main, so fields of the game's own types stay null.
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            if (b.GetType().Assembly == typeof(GameEntry).Assembly)
            {
                fill(b, go.transform);
            }
            if (buttons.ContainsKey(b.GetType()))
            {
                // Each button is a child named after its message, for example OnClose, so
                // click:OnClose reaches the newest such panel.
                foreach (string function in buttons[b.GetType()].Split(' '))
                {
                    addButton(function, function, go, go.transform);
                }
            }
        }
        if (Array.IndexOf(colliders, name) >= 0)
        {
            addCollider(go);
        }
        // Hiding happens last, so children built above are in place when the object is later
        // shown.
        if (Array.IndexOf(hidden, name) >= 0)
        {
            go.SetActive(false);
        }
        return type == typeof(GameObject) ? go : (object)made;
    }

    private static GameObject addButton(string name, string function, GameObject target, Transform parent)
    {
        // NGUI's UIButtonMessage sends functionName to the target when the button is clicked.
        GameObject button = new GameObject(name);
        button.transform.parent = parent;
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        return button;
    }

    // Each touchable button gets a place of its own along the bottom of the screen.
    private static void addCollider(GameObject go)
    {
        go.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
        go.layer = LayerMask.NameToLayer("NGUI");
        // After a Load, the first collider sits at x 100, the next at 200, all at y -200. At 80
        // wide, they never overlap.
        go.transform.localPosition = new Vector3(100f * ++colliderCount, -200f, 0f);
    }

    /// <summary>
    /// One frame: Start for behaviours not yet started, then Update, on every enabled behaviour of
    /// an active object. The frame's key and touches are then released.
    /// </summary>
    public static void Frame(float seconds)
    {
        // Real time advances by the full step, but deltaTime is scaled. With a timeScale of 0,
        // deltaTime is 0, so timers driven by Update stop.
        Time.realtimeSinceStartup += seconds;
        Time.deltaTime = seconds * Time.timeScale;
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
        {
            // Inactive objects, including the prefabs and hidden objects, are skipped.
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                // A behaviour that became active since the last frame starts before its first
                // Update in the same frame.
                if (started.Add(b))
                {
                    call(b, "Start");
                }
                call(b, "Update");
            }
        }
        // Keys and touches last exactly one frame.
        Input.keysUp.Clear();
        Input.touches.Clear();
    }

    /// <summary>
    /// Runs one command and returns what the screen then shows. A level loaded meanwhile is built
    /// when this project holds it.
    /// </summary>
    public static string Run(string command)
    {
        // "click:fireBtn" gives verb click and arg fireBtn. A command with no colon gives a null
        // arg.
        int colon = command.IndexOf(':');
        string verb = colon < 0 ? command : command.Substring(0, colon);
        string arg = colon < 0 ? null : command.Substring(colon + 1);
        if (verb == "click" || verb == "touch")
        {
            // The last match wins, in the same spirit as send preferring later scripts.
            GameObject go = Array.FindLast(Object.FindObjectsOfType<GameObject>(), g => g.name == arg);
            if (go == null)
            {
                Debug.Log("no active object " + arg);
            }
            else if (verb == "touch")
            {
                touch(go);
            }
            else if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled)
            {
                Debug.Log(arg + " takes no clicks");
            }
            else
            {
                go.SendMessage("OnClick");
            }
        }
        else if (verb == "key")
        {
            // Runs one frame, so a single round of Update sees the key before Frame clears it.
            Input.keysUp.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg));
            Frame(FRAME);
        }
        else if (verb == "wait")
        {
            // The argument is parsed on each pass. For example, wait:0.25 runs frames at t 0, 0.1
            // and 0.2, which is three frames.
            for (float t = 0; t < float.Parse(arg, CultureInfo.InvariantCulture); t += FRAME)
            {
                Frame(FRAME);
            }
        }
        else if (verb == "load")
        {
            // Building the new level is left to the pending-load check below.
            Application.LoadLevel(arg);
        }
        else
        {
            send(verb, arg);
        }
        if (Application.isLoadingLevel)
        {
            // The flag is cleared before building, so the load is handled only once.
            Application.isLoadingLevel = false;
            if (Application.loadedLevelName == "GamePanel" || isMissionScene(Application.loadedLevelName))
            {
                Load(Application.loadedLevelName);
            }
        }
        return Show();
    }

    // A finger on the object for a frame, lifted the next.
    private static void touch(GameObject go)
    {
        // Uses the object's world x and y as the screen position.
        Vector2 at = new Vector2(go.transform.position.x, go.transform.position.y);
        Input.touches.Add(new Touch { position = at, phase = TouchPhase.Began });
        Frame(FRAME);
        Input.touches.Add(new Touch { position = at, phase = TouchPhase.Ended });
        Frame(FRAME);
    }

    /// <summary>
    /// Sends the message to the main script, or else to the newest active script that takes it, with
    /// the argument's comma-separated values as its parameters.
    /// </summary>
    private static void send(string name, string arg)
    {
        List<MonoBehaviour> receivers = new List<MonoBehaviour>(Object.FindObjectsOfType<MonoBehaviour>());
        receivers.Reverse();
        // main gets the first chance. After it, scripts are tried in reversed listing order, so
        // later ones are tried first.
        receivers.Insert(0, main);
        foreach (MonoBehaviour b in receivers)
        {
            // Matches by name only. A null main, present before any level is built, is skipped.
            MethodInfo m = b == null ? null : b.GetType().GetMethod(name, ANY);
            if (m != null)
            {
                // With no argument, the method gets an empty list of parts.
                invoke(m, b, convert(m.GetParameters(), arg == null ? new string[0] : arg.Split(',')));
                return;
            }
        }
        Debug.Log("no object takes " + name);
    }

    private static object[] convert(ParameterInfo[] parameters, string[] parts)
    {
        // Each parameter takes the part at its own index. For example, an int parameter given the
        // argument "2" receives 2.
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; ++i)
        {
            Type type = parameters[i].ParameterType;
            if (type == typeof(string[]))
            {
                // A string[] parameter receives every part at once.
                values[i] = parts;
            }
            else if (type == typeof(Resource))
            {
                // A Resource is built from the first two parts, whatever its position in the
                // parameter list.
                values[i] = new Resource(int.Parse(parts[0]), int.Parse(parts[1]));
            }
            else if (typeof(WeaponConfiguration.ShopItem).IsAssignableFrom(type))
            {
                values[i] = shopItem(parts[i]);
            }
            else
            {
                // An enum parameter is parsed by member name. Other types are converted with the
                // invariant culture, so "0.5" means one half.
                values[i] = type.IsEnum ? Enum.Parse(type, parts[i]) : Convert.ChangeType(parts[i], type, CultureInfo.InvariantCulture);
            }
        }
        return values;
    }

    // A weapon or an item of the catalogue, by its id.
    private static WeaponConfiguration.ShopItem shopItem(string id)
    {
        // Starts with the player's weapon with this id. Any catalogue field holding a shop item
        // with the same id replaces it, and the last such field wins.
        WeaponConfiguration.ShopItem item = GameSetting.GetInstance().weaponWithId(id);
        foreach (FieldInfo f in typeof(WeaponConfiguration).GetFields())
        {
            WeaponConfiguration.ShopItem candidate = f.GetValue(GameSetting.GetInstance().weaponConfiguration) as WeaponConfiguration.ShopItem;
            if (candidate != null && candidate.id == id)
            {
                item = candidate;
            }
        }
        return item;
    }

    private static void call(MonoBehaviour b, string method)
    {
        // Only a parameterless overload is called. If none exists, the call is skipped silently.
        MethodInfo m = b.GetType().GetMethod(method, ANY, null, Type.EmptyTypes, null);
        if (m != null)
        {
            invoke(m, b, null);
        }
    }

    private static void invoke(MethodInfo m, object target, object[] values)
    {
        try
        {
            m.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the game's own exception with its original stack trace, instead of the
            // reflection wrapper.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    /// <summary>
    /// The level, then the active objects as a tree, with their label texts and sprite names.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder("level: " + Application.loadedLevelName + "\n");
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
        {
            // Only root objects start a tree. Children are printed by show under their parents.
            if (go.transform.parent == null)
            {
                show(go.transform, "", text);
            }
        }
        return text.ToString();
    }

    private static void show(Transform t, string indent, StringBuilder text)
    {
        // An inactive object hides its whole subtree, which is why the prefab holder never
        // appears.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        text.Append(indent + t.gameObject.name);
        foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
        {
            // Empty texts and sprite names add nothing to the line.
            text.Append(label.text.Length > 0 ? " \"" + label.text + "\"" : "");
        }
        foreach (UISprite sprite in t.gameObject.GetComponents<UISprite>())
        {
            text.Append(sprite.spriteName.Length > 0 ? " [" + sprite.spriteName + "]" : "");
        }
        text.AppendLine();
        for (int i = 0; i < t.childCount; ++i)
        {
            // Each level of depth adds two spaces of indent.
            show(t.GetChild(i), indent + "  ", text);
        }
    }
}
