// Plays the Unity engine's part for the game: builds each scene's objects and sets the scripts'
// fields as the scene would, runs frames, passes clicks in and shows what the scene shows.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Maps each command word to the object it acts on and the handler it runs. Build clears and
    /// refills it for every scene, so a word from an earlier scene finds nothing.
    /// </summary>
    static readonly Dictionary<string, (GameObject target, Action handler)> clicks = new();

    public static void Load(string scene)
    {
        // Builder must be set before Engine.Load, which calls it at once. Frame calls Load again,
        // and so Builder, whenever a script asks for another scene.
        Engine.Builder = Build;
        Engine.Load(scene);
    }

    public static void Run(int frames = 60)
    {
        // Each frame adds 1/60 s to Time.time, so the default 60 frames move the clock on by one
        // second.
        for (var i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>Picks a difficulty row on the menu, or clicks what the command names.</summary>
    public static void Command(string command)
    {
        // "medium" gives row 1, and any other word gives -1 and goes to Click.
        var row = Array.IndexOf(new[] { "easy", "medium", "hard" }, command);
        // Outside the menu a difficulty word also goes to Click, which has no such key, so nothing
        // happens. Setting value writes the option's label into the caption Text, which Show reads
        // back.
        if (row >= 0 && Engine.Scene == "Menu") GameObject.Find("Difficulty").GetComponent<Dropdown>().value = row;
        else Click(command);
    }

    /// <summary>Reaches the handler only on an active object whose Button is interactable.</summary>
    public static void Click(string command)
    {
        // A command with no entry, a hidden object or a non-interactable Button returns without
        // calling anything. So once a script locks a cell's Button, clicks on that cell are
        // dropped.
        if (!clicks.TryGetValue(command, out var click) || !click.target.activeSelf
            || !click.target.GetComponent<Button>().interactable) return;
        // The handler runs between the down and up messages. A script that starts something on
        // OnMouseDown and ends it on OnMouseUp therefore spans the handler.
        click.target.SendMessage("OnMouseDown");
        click.handler();
        click.target.SendMessage("OnMouseUp");
    }

    /// <summary>
    /// Builds the named scene's objects and fills the fields that the scripts read. A scene name
    /// with no case builds nothing.
    /// </summary>
    static void Build(string scene)
    {
        // Engine.Load has already emptied the object list. Clearing the commands keeps the last
        // scene's targets from taking clicks.
        clicks.Clear();
        switch (scene)
        {
            case "Splash":
                var splash = Make<StartingScene>("Splash");
                splash.Load = Make<Slider>("Loading");
                splash.Byjames = Make<RectTransform>("Byjames");
                break;
            case "Menu":
                var dropdown = Make<Dropdown>("Difficulty");
                dropdown.options = new[] { "Easy", "Medium", "Hard" };
                dropdown.captionText = Make<Text>("Label");
                // The 60 s looping clip counts as playing until it is stopped or paused.
                var menuMusic = Sound("Music", 60, true);
                menuMusic.Play();
                var save = Make<SaveDataClass>("SaveData");
                save.DropdownE = dropdown;
                save.m_MyText = dropdown.captionText;
                save.BackgroundMusicPlayer = menuMusic.gameObject;
                save.SoundControl = Toggle("music", menuMusic);
                // The 0.5 s effect clips report isPlaying for only half a second after Play.
                save.SoundControlEffects = Toggle("effects", Sound("Effects", 0.5f));
                // The Play object holds its own click sound, the scene loader and the click-sound
                // script, so each can find the others on one GameObject.
                var play = Sound("Play", 0.5f).gameObject.AddComponent<LoadScene>();
                Clickable("play", play.gameObject, () => play.LoadingScene("Game"));
                play.gameObject.AddComponent<ClickSoundEffect>();
                break;
            case "Game":
                var music = Sound("Camera", 60, true);
                music.Play();
                var data = Make<RetreveDiffuculty>("GetData");
                var clickSound = Sound("Click", 0.5f);
                data.Sound = music;
                data.SoundEffects = clickSound;
                var board = Make<RectTransform>("Board");
                board.gameObject.AddComponent<ScaleContent>();
                var game = Make<GameController>("GameController");
                // The loop fills each slot with the Text that the cell itself writes to, so the
                // controller and the cells share nine labels. Slot i belongs to the cell clicked
                // by command i; Show prints slots 0 to 2 as the top row.
                game.buttonList = new Text[9];
                for (var i = 0; i < 9; i++)
                {
                    var cell = Make<GridSpace>("Cell " + i);
                    // With the parent set, GetComponentInParent called from a cell reaches the
                    // Board's components.
                    cell.transform.parent = board;
                    cell.button = Clickable(i.ToString(), cell.gameObject, cell.SetSpace);
                    cell.buttonText = game.buttonList[i] = cell.gameObject.AddComponent<Text>();
                    cell.ClickSound = clickSound;
                }
                game.GetData = data.gameObject;
                game.BackgroundSound = music;
                game.WinSound = Sound("WinSound", 2);
                game.LoseSound = Sound("LoseSound", 2);
                game.Scores = Make<TextMeshProUGUI>("Scores");
                game.PannelOfWinText = new GameObject("Panel");
                // The panel and the win text start hidden. Show prints the text only when its
                // object is active and the component is enabled.
                game.PannelOfWinText.SetActive(false);
                game.WinText = Make<TextMeshProUGUI>("WinText");
                game.WinText.enabled = false;
                game.WinTextGameObject = game.WinText.gameObject;
                game.WinTextGameObject.SetActive(false);
                var restart = Make<LoadScene>("Restart");
                Clickable("restart", restart.gameObject, () => restart.LoadingScene("Game"));
                game.RestartButton = restart.gameObject;
                // Hidden, so Click("restart") does nothing until a script shows it again. The menu
                // button below stays active.
                game.RestartButton.SetActive(false);
                var menu = Make<LoadScene>("MenuButton");
                Clickable("menu", menu.gameObject, () => menu.LoadingScene("Menu"));
                break;
            case "Benchmark03":
                Make<Benchmark03>("Benchmark03").TheFont = new Font(); // a blank placeholder font
                break;
        }
    }

    /// <summary>
    /// The GameObject constructor adds every object to Engine.Objects. Find returns the first
    /// active object with a given name, so names here must differ within a scene.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>A silent placeholder clip of the given length in seconds.</summary>
    static AudioSource Sound(string name, float length, bool loop = false)
    {
        var source = Make<AudioSource>(name);
        // Only the clip's length matters: isPlaying compares the time since Play against it.
        source.clip = new AudioClip { length = length };
        source.loop = loop;
        return source;
    }

    static Button Clickable(string command, GameObject target, Action handler)
    {
        // Registering a command word again replaces its earlier target.
        clicks[command] = (target, handler);
        return target.AddComponent<Button>();
    }

    static GameObject Toggle(string command, AudioSource source)
    {
        // The toggle object takes the command's name, which is how Ticked finds it again.
        var toggle = Make<ToggleSound>(command);
        toggle.Tick = new GameObject(command + " tick");
        toggle.BackgroundMusic = source;
        Clickable(command, toggle.gameObject, toggle.ToggleSoundFunction);
        return toggle.gameObject;
    }

    static string Playing(AudioSource source) => source.isPlaying ? "playing" : "not playing";

    /// <summary>
    /// Reads the tick object's own active flag, which stays readable while the tick is hidden.
    /// </summary>
    static string Ticked(string toggle) => GameObject.Find(toggle).GetComponent<ToggleSound>().Tick.activeSelf ? "ticked" : "not ticked";

    public static string Show()
    {
        switch (Engine.Scene)
        {
            case "Splash":
                var splash = GameObject.Find("Splash").GetComponent<StartingScene>();
                var scale = splash.Byjames.localScale;
                return $"loading {splash.Load.value:0.00}, logo scale {scale.x:0.000} x {scale.y:0.000}";
            case "Menu":
                return $"difficulty: {GameObject.Find("Label").GetComponent<Text>().text}\n"
                    + $"music: {Ticked("music")}, effects: {Ticked("effects")}, menu music {Playing(GameObject.Find("Music").GetComponent<AudioSource>())}";
            case "Game":
                var game = GameObject.Find("GameController").GetComponent<GameController>();
                // Empty cells print as dots, so a board with only X in the centre shows ". . ."
                // then ". X ." then ". . .".
                var cells = game.buttonList.Select(t => t.text == "" ? "." : t.text).ToArray();
                var shown = $"{string.Join(" ", cells[0..3])}\n{string.Join(" ", cells[3..6])}\n{string.Join(" ", cells[6..9])}\n"
                    + $"board scale {GameObject.Find("Board").transform.localScale.x}\n";
                if (game.WinTextGameObject.activeSelf && game.WinText.enabled) shown += game.WinText.text + "\n";
                // Scores holds the tallies one per line, so "1\n0\n0" prints as "1, 0, 0".
                return shown + $"wins, draws, losses: {game.Scores.text.Replace("\n", ", ")}\nmusic {Playing(game.BackgroundSound)}";
            default:
                // Any other scene is described by its labels. Each object is tried for a
                // TextMeshPro and then a TextMesh. An object with neither gives default, whose
                // null kind the filter below drops.
                var labels = Engine.Objects.Select(o => o.GetComponent<TextMeshPro>() is { } t ? (t.text, kind: "TextMeshPro", size: t.fontSize, t.color)
                    : o.GetComponent<TextMesh>() is { } m ? (m.text, kind: "TextMesh", size: m.fontSize, m.color) : default);
                // Colours print as raw 0 to 255 byte values.
                return string.Join("\n", labels.Where(l => l.kind != null)
                    .Select(l => $"{l.text} {l.kind}, size {l.size}, colour {l.color.r},{l.color.g},{l.color.b}"));
        }
    }
}
