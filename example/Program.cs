// Unity's part, as a console program: it builds scene 0 as the editor's scene and inspector would,
// runs frames, routes taps as Unity's event system does, reads typed commands and prints the screen.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Start builds and starts the game before the first screen is printed. Each typed line then runs
// one command and reprints the screen, until ReadLine returns null at the end of input.
Game.Start();
Console.Write(Game.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine(Game.Command(line));
    Console.Write(Game.Screen());
}

public static class Game
{
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 s. Each Engine.Step here advances game time
    /// by this amount.
    /// </summary>
    public const float Frame = 1f / 60f;
    /// <summary>
    /// BuildScene reassigns these each time it builds scene 0, so they point at the newest scene's
    /// objects. tilePrefab is set once and kept.
    /// </summary>
    public static GameObject tilePrefab, panel, gameOver, restartButton, message, updateButton, exitButton, music;
    public static scriptthatcontrolseverything controller;

    /// <summary>
    /// Loads scene 0, steps one frame, then fetches the remote settings, as Unity does when the game starts.
    /// </summary>
    public static void Start()
    {
        if (tilePrefab == null)
        {
            Application.productName = "Push the Tile! - Tap Game";
            tilePrefab = Ui("Tile", null);
            tilePrefab.AddComponent<Image>();
            tilePrefab.AddComponent<Button>();
            tilePrefab.AddComponent<Animator>();
            // deathpoints points at the prefab itself, so Instantiate remaps it to each copy's own
            // root.
            tilePrefab.AddComponent<pushthetilescript>().deathpoints = tilePrefab;
            Engine.RegisterScene(0, BuildScene);
        }
        // Loading destroys the previous scene's objects and runs BuildScene. The step then calls
        // Start on the new behaviours and Update once, before the remote fetch can raise Updated.
        SceneManager.LoadScene(0);
        Engine.Step(Frame);
        // This raises Updated only when remote-settings.txt exists in the current folder.
        RemoteSettings.ForceUpdate();
    }

    /// <summary>
    /// Wires the controller to the scene's objects as the inspector would. Its own Start and Update
    /// then run from Engine.Step.
    /// </summary>
    static void BuildScene()
    {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        controller = camera.AddComponent<scriptthatcontrolseverything>();
        controller.MuzikosPradinisTaskas = 2f;
        // These are four columns in panel units. Screen finds a tile's column by exact match
        // against these values.
        controller.positionsinXaxis = new[] { -270f, -90f, 90f, 270f };
        controller.objectcreatedastile = tilePrefab;
        controller.soundafterdeath = new AudioClip { name = "death sound" };

        // A row of 127.1 panel units is 2.45 world units, the camera's climb between two new rows.
        panel = controller.themainremai = Ui("Tiles", null);
        panel.AddComponent<CanvasGroup>();
        // With a scale of 2.45/127.1, about 0.0193, the start tile's y of -192.96 lands near -3.72
        // world units. Transform.position multiplies local positions by the parent's lossy scale.
        panel.transform.localScale = new Vector3(2.45f / 127.1f, 2.45f / 127.1f, 1f);
        // With worldPositionStays false, the tile keeps its local values, so the anchored position
        // below is read in panel units.
        var startTile = controller.pradinismygtukaskaipprasidedagame = UnityEngine.Object.Instantiate(tilePrefab);
        startTile.GetComponent<pushthetilescript>().tiesiognumeris = 1;
        startTile.transform.SetParent(panel.transform, false);
        ((RectTransform)startTile.transform).anchoredPosition = new Vector3(controller.positionsinXaxis[0], -192.96f, 0f);

        controller.pradiniouiirkituremai = Ui("Live score", null);
        controller.scoraseinamas = Ui("Score", controller.pradiniouiirkituremai).AddComponent<Text>();
        gameOver = controller.kaimirstaremaiatsiranda = Ui("Game over", null);
        controller.tiesiogscoras = Ui("Final score", gameOver).AddComponent<Text>();
        controller.didziausiastaskusk = Ui("Best", gameOver).AddComponent<Text>();
        restartButton = MakeButton("Play Again", gameOver);
        message = controller.MessageCanvas = Ui("Update message", null);
        updateButton = MakeButton("Update", message);
        exitButton = controller.exitButton = MakeButton("Exit", message);
        music = controller.pgrmusicpleyros = new GameObject("Music");
        music.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Adding a RectTransform replaces the default Transform as component 0, so transform is a
    /// RectTransform. A null parent leaves the object at the root.
    /// </summary>
    static GameObject Ui(string name, GameObject parent)
    {
        var ui = new GameObject(name);
        ui.AddComponent<RectTransform>();
        ui.transform.SetParent(parent?.transform, false);
        return ui;
    }

    /// <summary>
    /// Tappable checks Image.raycastTarget and Button.interactable, and both start true.
    /// </summary>
    static GameObject MakeButton(string name, GameObject parent)
    {
        var button = Ui(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        return button;
    }

    /// <summary>
    /// The panel's tiles from the bottom.
    /// </summary>
    public static GameObject[] Tiles() =>
        panel.transform.Cast<Transform>().Select(t => t.gameObject).OrderBy(g => g.transform.position.y).ToArray();

    /// <summary>
    /// As Unity's event system: active, interactable, a raycast target, and no parent group blocking raycasts.
    /// </summary>
    public static bool Tappable(GameObject target)
    {
        // Any CanvasGroup from the target up to the root with blocksRaycasts false stops the tap.
        // This includes one on the target itself, and it is checked before active state.
        for (var t = target.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<CanvasGroup>()?.blocksRaycasts == false)
            {
                return false;
            }
        }
        // activeInHierarchy is false if the object or any ancestor is inactive. The target must
        // have both a Button and an Image, or GetComponent gives null here.
        return target.activeInHierarchy && target.GetComponent<Button>().interactable && target.GetComponent<Image>().raycastTarget;
    }

    /// <summary>
    /// A tap reaches its handler only when the target is tappable; one frame follows, as the screen redraws.
    /// </summary>
    public static string Tap(GameObject target, Action onClick)
    {
        // A refused tap runs no handler and steps no frame, so game time does not move.
        if (!Tappable(target))
        {
            return target.name + " can't be tapped now";
        }
        // The handler runs before the frame, so Update and any invoke due in that frame see its
        // effect.
        onClick();
        Engine.Step(Frame);
        return "Tapped " + target.name;
    }

    public static string Command(string line)
    {
        // Removing empty entries lets extra spaces pass. An empty line has no first word and falls
        // to the default case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var tiles = Tiles();
        switch (words.FirstOrDefault())
        {
            // For example, wait 0.1 rounds 0.1 × 60 to 6 frames, and wait 2 gives 120. A negative
            // or tiny value steps no frames but still reports the wait.
            case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
                for (int frames = (int)Math.Round(seconds / Frame); frames > 0; frames--)
                {
                    Engine.Step(Frame);
                }
                return "Waited " + seconds + " s";
            case "tap" when words.Length == 1 || int.TryParse(words[1], out _):
                // A plain tap picks the lowest tile whose Button is still interactable, which may
                // still be untappable. tap N counts from the bottom starting at 1. N = 0, a
                // negative N or one past the end gives null.
                var tile = words.Length == 1 ? tiles.FirstOrDefault(t => t.GetComponent<Button>().interactable) : tiles.ElementAtOrDefault(int.Parse(words[1]) - 1);
                // disablebutton is the tile's click handler, as the Button would call it.
                return tile == null ? "No such tile" : Tap(tile, tile.GetComponent<pushthetilescript>().disablebutton);
            // Each button runs the controller method the inspector would wire to it, and only
            // after Tap's checks pass.
            case "restart":
                return Tap(restartButton, controller.RestartTheGame);
            case "update":
                return Tap(updateButton, controller.MessageButtonAction);
            case "close":
                return Tap(exitButton, controller.MessageCanvasExit);
            default:
                return "Unknown command: " + line + " (wait S, tap, tap N, restart, update, close)";
        }
    }

    /// <summary>
    /// Shows the score text and camera height, then each tile from the bottom with its column,
    /// world height and tap state, then the panels, music and last one-shot sound.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        screen.AppendLine($"Score {controller.scoraseinamas.text}, camera at {Camera.main.transform.position.y:0.00}");
        var tiles = Tiles();
        for (int i = 0; i < tiles.Length; i++)
        {
            // The column is found by exact float match. A tile whose x is off those values shows
            // column 0, since IndexOf gives -1 and one is added.
            screen.AppendLine($"  tile {i + 1}: column {Array.IndexOf(controller.positionsinXaxis, tiles[i].transform.localPosition.x) + 1}, "
                + $"at {tiles[i].transform.position.y:0.00}, {(tiles[i].GetComponent<Button>().interactable ? "not tapped" : "tapped")}, "
                + $"{(Tappable(tiles[i]) ? "tappable" : "not tappable")}{(tiles[i].activeSelf ? "" : ", hidden")}"
                + $"{(tiles[i].GetComponent<Animator>().trigger == "Pressed" ? ", Pressed" : "")}");
        }
        // Using activeInHierarchy means a panel counts as shown only while its parents are active
        // too.
        screen.AppendLine(gameOver.activeInHierarchy ? $"Game over: score {controller.tiesiogscoras.text}, best {controller.didziausiastaskusk.text}" : "Game over panel hidden");
        screen.AppendLine(message.activeInHierarchy ? $"Update message shown, exit {(exitButton.activeInHierarchy ? "shown" : "hidden")}" : "Update message hidden");
        var musicSource = music.GetComponent<AudioSource>();
        screen.AppendLine(musicSource.isPlaying ? $"Music playing from {musicSource.time} s" : "Music stopped");
        // oneShot holds the last clip passed to PlayOneShot, so this line keeps showing it after
        // the sound is over.
        if (controller.GetComponent<AudioSource>().oneShot != null)
        {
            screen.AppendLine("Sound: " + controller.GetComponent<AudioSource>().oneShot.name);
        }
        return screen.ToString();
    }
}
