// The start: builds the game's scenes by build index, as a built game holds them, loads scene 0 and
// plays the player's commands from standard input (README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Every button of the scene being built: the name that click matches, the object whose shown
    /// state gates the click, and the script, method and arguments to send. Scene clears it, so
    /// only the latest scene's buttons stay.
    /// </summary>
    static readonly List<(string name, GameObject go, MonoBehaviour script, string method, object[] args)> buttons = new();
    /// <summary>The loaded scene's own script, which call reaches.</summary>
    static MonoBehaviour script;

    public static void Main()
    {
        Start();
        // Stops at end of input, when ReadLine gives null, or as soon as a command sets
        // Engine.quit. Quit is tested before the next read, so lines after a quitting command are
        // never read.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) Command(line);
    }

    public static void Start()
    {
        Engine.Reset();
        // Build indices run 0 main menu, 1 garage, 2 level select, then ten copies of Level at 3
        // to 12. Any index from 3 to 12 builds the same scene.
        Engine.scenes = new Action[] { MainMenu, Garage, LevelSelect }.Concat(Enumerable.Repeat<Action>(Level, 10)).ToArray();
        // LoadLevel only queues index 0. The Frame after it builds the scene and runs its first
        // Awake, Start and Update.
        Application.LoadLevel(0);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // Empty words are dropped, so "wait  2" works. A blank line gives no words, reaches case
        // null and runs no frame.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    break;
                case "click" when w.Length == 2:
                    // Names repeat within a level; Restart is in the pause, success and failed
                    // dialogs. The first entry whose object is shown and whose Button is enabled
                    // wins. With no match the default tuple comes back with go null.
                    var b = buttons.FirstOrDefault(b => b.name == w[1] && b.go.shown && b.go.GetComponent<Button>().enabled);
                    if (b.go == null) Console.WriteLine($"cannot click {w[1]}: no such button shown and on");
                    else Engine.Send(b.script, b.method, b.args);
                    Engine.Frame();
                    break;
                case "call" when w.Length is 2 or 3:
                    // There is at most one argument, parsed as an int: "call OpenLevel 4" sends 4.
                    // A non-integer throws FormatException, which is handled below.
                    var args = w.Skip(2).Select(a => (object)int.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                    // This lookup sees only public methods, though Send would also reach
                    // non-public ones.
                    if (script.GetType().GetMethod(w[1]) == null) Console.WriteLine($"{script.GetType().Name} has no public {w[1]}");
                    else Engine.Send(script, w[1], args);
                    Engine.Frame();
                    break;
                // A word that is not a KeyCode fails the guard and gets the default message. The
                // key is down for exactly one frame, so GetKeyDown sees it once.
                case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                    Input.down = key;
                    Engine.Frame();
                    Input.down = null;
                    break;
                // Only sets the velocity and runs no frame; the body moves during later frames, as
                // with wait. A hidden or destroyed Player is not found.
                case "drive" when w.Length == 4:
                    var player = GameObject.FindGameObjectWithTag("Player");
                    if (player == null) Console.WriteLine("no Player in this scene");
                    else player.GetComponent<Rigidbody>().velocity = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
                    break;
                case "wait" when w.Length == 2:
                    // Fifty frames per second of game time, since deltaTime is 0.02 at timeScale
                    // 1: "wait 1.5" runs 75 frames. The count ignores timeScale, so at timeScale 0
                    // frames still run but bodies stay put.
                    for (var frames = Math.Round(Number(w[1]) * 50); frames > 0 && !Engine.quit; frames--) Engine.Frame();
                    break;
                case "show" when w.Length == 1:
                    Show();
                    break;
                default:
                    Console.WriteLine($"unknown command: {line} (click NAME, call METHOD [N], key NAME, drive X Y Z, wait S, show)");
                    break;
            }
        }
        catch (FormatException)
        {
            // Number and int.Parse throw before any change is made, so a bad number leaves the
            // state as it was and runs no frame.
            Console.WriteLine($"not a number in: {line}");
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Show()
    {
        Console.WriteLine($"scene {Application.loadedLevel}");
        foreach (var go in Engine.objects.Where(g => g.shown))
        {
            var line = go.name + (go.transform.position.magnitude > 0 ? " at " + go.transform.position : "");
            foreach (var c in go.components)
                line += c switch
                {
                    Text t => $" text \"{t.text}\"",
                    Slider s => $" slider {s.value}",
                    Image i => $" sprite {i.sprite?.name ?? "none"}",
                    Button b => b.enabled ? " button on" : " button off",
                    AudioSource a => $" volume {a.volume}",
                    Rigidbody r => $" velocity {r.velocity} kinematic {r.isKinematic}",
                    Animator a => string.Concat(a.flags.Select(f => $" {f.Key} {f.Value}")),
                    _ => "",
                };
            Console.WriteLine(line);
        }
        Console.WriteLine($"timeScale {Time.timeScale} AudioListener.volume {AudioListener.volume}");
        foreach (var p in PlayerPrefs.values) Console.WriteLine($"PlayerPrefs {p.Key} {p.Value}");
    }

    /// <summary>
    /// A parent hidden by shown false also hides its children, because shown checks the whole
    /// lineage.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool shown = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.SetActive(shown);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool shown = true, string tag = "Untagged") where T : Component, new() =>
        Obj(name, parent, shown, tag).AddComponent<T>();

    /// <summary>
    /// Registers the button under name for click, then returns the Button so a builder can disable
    /// it.
    /// </summary>
    static Button Btn(string name, GameObject parent, MonoBehaviour handler, string method, params object[] args)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        buttons.Add((name, go, handler, method, args));
        return go.AddComponent<Button>();
    }

    /// <summary>Starts a scene: its buttons and its own script.</summary>
    static T Scene<T>(string name) where T : MonoBehaviour, new()
    {
        // Clearing first drops the previous scene's buttons. Each builder must call Scene before
        // any Btn, or those buttons would be lost.
        buttons.Clear();
        // The builder fills this script's fields afterwards, which is still before its Awake and
        // Start, since those run only in the next frame.
        var main = Add<T>(name);
        script = main;
        return main;
    }

    static void MainCamera() => Obj("Main Camera", tag: "MainCamera").transform.position = new Vector3(0, 1, -10);

    static void MainMenu()
    {
        var menu = Scene<MainMenuScript>("MainMenu");
        var panel = Obj("MenuPanel");
        // hideAll holds just the menu panel. The exit dialog sits outside it and starts hidden.
        menu.hideAll = new[] { panel };
        menu.exitDia = Obj("ExitDialog", shown: false);
        Btn("Play", panel, menu, "ButtonPlay");
        Btn("More", panel, menu, "ButtonMore");
        Btn("Exit", panel, menu, "ButtonExit");
        Btn("Yes", menu.exitDia, menu, "ButtonYes");
        Btn("No", menu.exitDia, menu, "ButtonNo");
        var music = Obj("Music");
        music.AddComponent<SoundManagerGame>().isPersistant = true;
        music.AddComponent<AudioSource>();
        MainCamera();
    }

    static void Garage()
    {
        var garage = Scene<VehicleSelection>("Garage");
        garage.GOList = new[] { Obj("Truck1"), Obj("Truck2"), Obj("Truck3") };
        garage.handle = Add<Slider>("Handling").gameObject;
        garage.topspeed = Add<Slider>("TopSpeed").gameObject;
        garage.accelration = Add<Slider>("Acceleration").gameObject;
        garage.totalCash = Add<Text>("TotalCash");
        garage.price = Add<Text>("Price");
        garage.lockedBuses = new[] { Obj("Lock", shown: false) };
        garage.diaBusLocked = Obj("LockedDialog", shown: false);
        garage.bus2Price = 500;
        garage.bus3Price = 1000;
        Btn("OK", garage.diaBusLocked, garage, "ButtonOK");
        Btn("Next", null, garage, "Show_Next");
        Btn("Previous", null, garage, "Show_Previous");
        Btn("Unlock", null, garage, "UnlockButton");
        Btn("Play", null, garage, "Play");
        Btn("Back", null, garage, "BackButton");
        MainCamera();
    }

    static void LevelSelect()
    {
        var select = Scene<Exc_LevelSelection>("LevelSelect");
        select.totalLevels = 10;
        select.Levelpage1 = Obj("Levelpage1");
        select.Levelpage2 = Obj("Levelpage2", shown: false);
        select.loading = Obj("Loading", shown: false);
        select.newImage = new Sprite { name = "New" };
        // Levels 1 to 5 go on the first page and 6 to 10 on the second. Each sends OpenLevel the
        // build index n + 2, so Level1 opens scene 3 and Level10 opens scene 12.
        select.levels = Enumerable.Range(1, 10)
            .Select(n => Btn("Level" + n, n <= 5 ? select.Levelpage1 : select.Levelpage2, select, "OpenLevel", n + 2)).ToArray();
        // All level buttons start disabled, and click refuses a disabled button. Only the ones the
        // script enables can be played.
        foreach (var level in select.levels) level.enabled = false;
        Btn("Right", select.Levelpage1, select, "RightButton");
        Btn("Left", select.Levelpage2, select, "LeftButton");
        Btn("Back", null, select, "ButtonBack");
        MainCamera();
    }

    /// <summary>
    /// Maps a button name to a UIScript method, so same-named buttons in different dialogs share
    /// one handler.
    /// </summary>
    static readonly Dictionary<string, string> levelButtons = new()
    {
        ["Resume"] = "Btn_Resume", ["Restart"] = "Btn_Restart", ["MainMenu"] = "Btn_MainMenu",
        ["Next"] = "Btn_Next", ["Levels"] = "BtnLevels", ["OK"] = "BtnOk",
    };

    /// <summary>Any of the ten levels: UIScript reads which from the build index.</summary>
    static void Level()
    {
        var ui = Scene<UIScript>("Level");
        // Builds a hidden dialog holding the named buttons. Every name must be a key of
        // levelButtons, or the lookup throws.
        GameObject Dialog(string name, params string[] names)
        {
            var dialog = Obj(name, shown: false);
            foreach (var n in names) Btn(n, dialog, ui, levelButtons[n]);
            return dialog;
        }
        // Built hidden like every dialog, then shown. With the other dialogs and hideAll hidden, a
        // level opens with only OK to click.
        ui.objective = Dialog("Objective", "OK");
        ui.objective.SetActive(true);
        ui.objectiveText = Add<Text>("ObjectiveText", ui.objective);
        ui.objective2 = Obj("Objective2", shown: false);
        ui.objectiveText2 = Add<Text>("ObjectiveText2", ui.objective2);
        ui.objective3 = Obj("Objective3", shown: false);
        ui.objectiveText3 = Add<Text>("ObjectiveText3", ui.objective3);
        ui.objective4 = Obj("Objective4", shown: false);
        ui.objectiveText4 = Add<Text>("ObjectiveText4", ui.objective4);
        ui.dia_pause = Dialog("PauseDialog", "Resume", "Restart", "MainMenu");
        ui.dia_success = Dialog("SuccessDialog", "Next", "Restart", "Levels", "MainMenu");
        ui.dia_failed = Dialog("FailedDialog", "Restart", "Levels", "MainMenu");
        ui.ScoreText = Add<Text>("ScoreText", ui.dia_success);
        ui.mainTimeText = Add<Text>("MainTimeText", ui.dia_success);
        ui.loading = Obj("Loading", shown: false);
        ui.timebar = Obj("Timebar");
        ui.timeText = Add<Text>("TimeText", ui.timebar);
        ui.timeText1 = Add<Text>("TimeText1", ui.timebar);
        ui.btn_pause = Btn("Pause", null, ui, "Btn_Paused").gameObject;
        ui.carcont = Obj("CarControls");
        ui.hideAll = new[] { ui.timebar, ui.btn_pause, ui.carcont };
        // The timebar, pause button and car controls start hidden and appear only when the script
        // activates them.
        foreach (var go in ui.hideAll) go.SetActive(false);
        ui.actioncam = Obj("ActionCam");
        ui.siren1 = Obj("Siren1", shown: false);
        ui.siren2 = Obj("Siren2", shown: false);
        ui.pipe = Obj("Pipe", tag: "pipe");
        ui.cam = Obj("HoseCam", tag: "cam");

        // The Player tag is what drive finds. Parking, on the same object, receives OnTriggerEnter
        // when this body reaches a trigger.
        var player = ui.playerCar = Obj("Player", tag: "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Parking>();
        // One truck per garage choice, each a hidden child of the Player with four wheel
        // transforms for WheelRotation.
        ui.activeVehicles = Enumerable.Range(1, 3).Select(n =>
        {
            var truck = Obj("Truck" + n, player, shown: false);
            var wheels = truck.AddComponent<WheelRotation>();
            (wheels.RR, wheels.RL, wheels.FR, wheels.FL) = (Obj("RR", truck).transform, Obj("RL", truck).transform, Obj("FR", truck).transform, Obj("FL", truck).transform);
            return truck;
        }).ToArray();
        GameObject Place(string name, float x, float z, bool shown = true, string tag = "Untagged")
        {
            var go = Obj(name, shown: shown, tag: tag);
            go.transform.position = new Vector3(x, 0, z);
            return go;
        }
        // Starts hidden, and a hidden collider is not checked, so it cannot be entered until
        // shown. With radius 3 at z 20, a Player driving from the origin at z speed 10 enters at z
        // 17, after about 85 frames.
        ui.parking = Place("Parking", 0, 20, shown: false, tag: "parking");
        ui.parking.AddComponent<Collider>().radius = 3;
        Place("Parking1", 0, 60, tag: "parking1").AddComponent<Collider>().radius = 3;
        Place("Pedestrian1", 5, 5, tag: "pedest");
        Place("Pedestrian2", -5, 5, tag: "pedest");
        var patient = Place("Patient", 8, 20);
        patient.AddComponent<moving>();
        var patient1 = Place("Patient1", 8, 60);
        patient1.AddComponent<moving1>();
        foreach (var p in new[] { patient, patient1 })
        {
            p.AddComponent<CharacterController>();
            p.AddComponent<Animator>();
        }
        Obj("FollowCamera").AddComponent<followplayer>();
        Place("PasserBy", -10, 0).AddComponent<run>();
    }
}
