// The start: plays the Unity engine's part for the game's scripts. It sets up each scene's objects in code, in
// place of the scene files, and reads typed lines: hold KEY, release KEY, mouse X Y, add, ready, run N.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Layer numbers are turned into masks with 1 &lt;&lt; layer for the overlap queries. For
    /// example, groundLayer 9 gives mask 512, and a query with that mask returns only objects whose
    /// layer is 9.
    /// </summary>
    const int playerLayer = 8, groundLayer = 9, mudLayer = 10, flagLayer = 11;
    /// <summary>
    /// Both are built with Engine.Prefab, so they are not in Engine.objects. They get no frames,
    /// Find does not see them and scene loads do not remove them, while Instantiate copies their
    /// components into a new object.
    /// </summary>
    static GameObject playerPrefab, trailPrefab;

    public static void Main()
    {
        // SetUp ends by loading the Splash scene, so the first typed line already meets its
        // objects.
        SetUp();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Do(line);
        }
    }

    /// <summary>
    /// Reset clears objects, scenes, input, network flags and matches first, so calling SetUp again
    /// starts afresh from the Splash scene.
    /// </summary>
    public static void SetUp()
    {
        Engine.Reset();
        trailPrefab = Engine.Prefab("Trail");
        trailPrefab.AddComponent<SpriteRenderer>();
        trailPrefab.AddComponent<FadesOut>();

        playerPrefab = Engine.Prefab("Player");
        playerPrefab.tag = "Player";
        playerPrefab.layer = playerLayer;
        playerPrefab.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        playerPrefab.AddComponent<SpriteRenderer>();
        playerPrefab.AddComponent<Rigidbody2D>();
        playerPrefab.AddComponent<CircleCollider2D>().radius = 0.1f;
        playerPrefab.AddComponent<PlayerVelocitySync>();
        playerPrefab.AddComponent<FlagPositionSync>();
        playerPrefab.AddComponent<PlayerPositionSync>();
        PlayerCollisionManager collisions = playerPrefab.AddComponent<PlayerCollisionManager>();
        collisions.radius = 0.1f;
        // The mask is 1 << 8 = 256, so an overlap query with it matches only objects on the player
        // layer.
        collisions.otherPlayers = 1 << playerLayer;
        PlayerMovement movement = playerPrefab.AddComponent<PlayerMovement>();
        movement.mudLayerMask = 1 << mudLayer;
        movement.flagLayerMask = 1 << flagLayer;
        movement.standableLayerMask = 1 << groundLayer;
        // the prefab's own value: with no drag in the stand-in, the scripts' default of 10 leaves the arena at once
        movement.propulsionSpeed = 0.1f;

        // Each scene is a set-up action that Engine.Load runs after dropping every object not
        // marked as kept. The Splash sprite carries the name of the next scene.
        Engine.AddScene("Splash", () => Sprite("Splash", 0, 0, Color.white).AddComponent<FadesOutOnLoad>().levelToLoad = "Title");
        Engine.AddScene("Title", () =>
        {
            new GameObject("GameController").AddComponent<InputController>();
            Sprite("Title", 0, 0, Color.white).AddComponent<SwitchesSceneOnButtonPress>().levelToLoad = "Lobby";
        });
        Engine.AddScene("Lobby", () =>
        {
            // Do looks this object up by name for add and ready, so the name must stay
            // LobbyManager.
            GameObject lobby = new GameObject("LobbyManager");
            NetworkManagerOverride manager = lobby.AddComponent<NetworkManagerOverride>();
            manager.playScene = "Game";
            manager.gamePlayerPrefab = playerPrefab;
            lobby.AddComponent<AutoLobbyFinder>();
            new GameObject("PlayerCounter").AddComponent<PlayerCounter>();
        });
        Engine.AddScene("Game", Game);
        Engine.Load("Splash");
    }

    static void Game()
    {
        GameObject controller = new GameObject("GameController");
        controller.AddComponent<InputController>();
        HUDController hud = controller.AddComponent<HUDController>();
        hud.Button2Charge = Ui<Image>("Button2Charge");
        hud.blueBar = Ui<Image>("blueBar");
        hud.redBar = Ui<Image>("redBar");
        hud.timer = Ui<Text>("timer");
        hud.bluePointsText = Ui<Text>("bluePointsText");
        hud.redPointsText = Ui<Text>("redPointsText");

        // The MainCamera tag is how Camera.main finds this camera.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>();
        Sprite("Background", 0, 0, Color.white).AddComponent<FollowsCamera>();

        // The ground is a circle of radius 6 at the origin on the ground layer. The mud is a
        // circle of radius 1 centred at (0, 2), so it lies wholly inside the ground, which reaches
        // y 6.
        Sprite("Ground", 0, 0, new Color(0.3f, 0.7f, 0.3f), groundLayer).AddComponent<CircleCollider2D>().radius = 6;
        Sprite("Mud", 0, 2, new Color(0.5f, 0.3f, 0.1f), mudLayer).AddComponent<CircleCollider2D>().radius = 1;
        // There are two spawn points for each team, at y 1 and -1: blue ones at x -3 and red ones
        // at x 3.
        foreach (float y in new[] { 1f, -1f })
        {
            Sprite("SpawnLocationB", -3, y, Color.white).tag = "SpawnLocationB";
            Sprite("SpawnLocationR", 3, y, Color.white).tag = "SpawnLocationR";
        }
        Flag("BlueFlag", -4, false, Color.blue);
        Flag("RedFlag", 4, true, Color.red);

        // Each sound is an object named after it that holds only an AudioSource, and its Play
        // prints that name.
        foreach (string sound in new[] { "Bounce", "Crash", "UsePowerUp" })
        {
            new GameObject(sound).AddComponent<AudioSource>();
        }
    }

    static GameObject Sprite(string name, float x, float y, Color color, int layer = 0)
    {
        GameObject sprite = new GameObject(name) { layer = layer };
        sprite.transform.position = new Vector3(x, y, 0);
        sprite.AddComponent<SpriteRenderer>().color = color;
        return sprite;
    }

    static T Ui<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void Flag(string name, float x, bool red, Color color)
    {
        GameObject flag = Sprite(name, x, 0, color, flagLayer);
        flag.AddComponent<CircleCollider2D>().radius = 0.3f;
        FlagMovement movement = flag.AddComponent<FlagMovement>();
        movement.redFlag = red;
        movement.flagColor = color;
        // This is read after Sprite has placed the flag, so it is (x, 0, 0), for example (-4, 0,
        // 0) for the blue flag.
        movement.originalPosition = flag.transform.position;
        movement.flagPrefab = trailPrefab;
    }

    /// <summary>
    /// Runs one typed line. Words are split on spaces with empty entries dropped, so an empty line
    /// gives the help text. The LobbyManager lookup gives null when no object has that name.
    /// </summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        NetworkManagerOverride lobby = GameObject.Find("LobbyManager")?.GetComponent<NetworkManagerOverride>();
        switch (words.Length == 0 ? "" : words[0])
        {
            case "hold": Input.held.Add(words[1]); break;
            case "release": Input.held.Remove(words[1]); break;
            // The coordinates are in pixels. Read through Camera.ScreenToWorldPoint at 100 pixels
            // a unit, mouse 50 -100 lands 0.5 right of and 1 below the camera's position.
            case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); break;
            case "add": lobby.TryToAddPlayer(); break;
            // Loads the play scene at once and makes one game player from the player prefab for
            // each lobby player added so far.
            case "ready": lobby.ServerChangeScene(lobby.playScene); break;
            // Runs N frames, then prints one snapshot; an N of 0 or less runs no frame and only
            // prints. A scene change asked for during a frame happens at that frame's end.
            case "run":
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
                Show();
                break;
            default: Console.WriteLine("hold KEY, release KEY, mouse X Y, add, ready or run N"); break;
        }
    }

    /// <summary>
    /// Prints the current scene, then, in object order, every Text with its text and every player
    /// or flag with its position and sprite colour. Other objects are not printed.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("[" + Engine.scene + "]");
        foreach (GameObject shown in Engine.objects)
        {
            if (shown.GetComponent<Text>() != null)
            {
                Console.WriteLine("  " + shown.name + ": " + shown.GetComponent<Text>().text);
            }
            else if (shown.tag == "Player" || shown.GetComponent<FlagMovement>() != null)
            {
                Console.WriteLine("  " + shown.name + " at " + shown.transform.position + ", " + shown.GetComponent<SpriteRenderer>().color);
            }
        }
    }
}
