/*
 * Drives the example through Program.Do, one text command at a time, and checks scenes, network
 * state, movement, flags, the HUD and the camera after set numbers of frames. Each test gets a
 * fresh instance: its constructor sends the console into a buffer and then calls Program.SetUp.
 * StartGame is the shared route from the splash into the Game scene. Console text is also the
 * record of sounds and log lines, which the tests count or search.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using Xunit;

// Each test plays the example's scenes, frame by frame, as a player types them.
public class GameTests
{
    /// <summary>
    /// A sound's lines are counted by splitting this text on "sound: " plus the object's name and
    /// subtracting one.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Program.SetUp();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Do(line);
        }
    }

    /// <summary>
    /// Frame 151 is the first on the title (see SplashStaysFadesAndLoadsTitle). Holding a for two
    /// frames leaves the lobby with the network running, "add" brings in a second player and
    /// "ready" loads Game. The release comes before any test input.
    /// </summary>
    static GameObject[] StartGame(bool twoPlayers)
    {
        Run("run 151", "hold a", "run 2", "release a");
        if (twoPlayers)
        {
            Run("add");
        }
        Run("ready");
        return GameObject.FindGameObjectsWithTag("Player");
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Vector2 Velocity(GameObject player) => player.GetComponent<Rigidbody2D>().velocity;
    static void Place(GameObject player, float x, float y) => player.transform.position = new Vector3(x, y, 0);

    [Fact]
    public void SplashStaysFadesAndLoadsTitle()
    {
        SpriteRenderer splash = Find<SpriteRenderer>("Splash");
        // The splash is still opaque after 20 frames and nearly clear by frame 100. The title
        // loads on frame 151, which is why StartGame begins with run 151.
        Run("run 20");
        Assert.Equal(1, splash.color.a);
        Run("run 80");
        Assert.True(splash.color.a < 0.02f);
        Run("run 50");
        Assert.Equal("Splash", Engine.scene);
        Run("run 1");
        Assert.Equal("Title", Engine.scene);
    }

    [Fact]
    public void TitleLoadsLobbyOnGameKeyOnly()
    {
        Run("run 151", "run 5", "hold d", "run 1");
        Assert.Equal("Title", Engine.scene);
        Run("hold s", "run 1");
        Assert.Equal("Lobby", Engine.scene);
    }

    [Fact]
    public void LobbyHostsNewMatchAndCountsPlayers()
    {
        Run("run 151", "hold a", "run 2");
        Assert.True(NetworkServer.active && NetworkClient.active);
        PlayerCounter counter = Find<PlayerCounter>("PlayerCounter");
        Assert.Equal(1, counter.players);
        Run("add");
        Assert.Equal(2, counter.players);
    }

    [Fact]
    public void LobbyJoinsListedMatchAsClientWhoseCountIsNotKept()
    {
        // A match that another host has already created is listed, so the lobby joins it as a
        // client and does not host. A player count sent to a client is not stored.
        Engine.Prefab("Other host").AddComponent<NetworkMatch>().CreateMatch("other", 4, true, "", "", "", 0, 0, (success, info, match) => { });
        Run("run 151", "hold a", "run 2");
        Assert.True(NetworkClient.active);
        Assert.False(NetworkServer.active);
        PlayerCounter counter = Find<PlayerCounter>("PlayerCounter");
        counter.transmitPlayers(3);
        Assert.Equal(0, counter.players);
    }

    [Fact]
    public void PlayersAlternateTeamsOnOwnSpawnPoints()
    {
        GameObject[] players = StartGame(true);
        Assert.Equal("Game", Engine.scene);
        string[] tags = { "SpawnLocationB", "SpawnLocationR" };
        Color[] colors = { Color.blue, Color.red };
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(i == 1, players[i].GetComponent<FlagPositionSync>().onRedTeam);
            Assert.Equal(colors[i], players[i].GetComponent<SpriteRenderer>().color);
            Assert.Contains(players[i].transform.position, GameObject.FindGameObjectsWithTag(tags[i]).Select(s => s.transform.position));
        }
    }

    [Fact]
    public void PlayerFliesTowardMouseAndSlowsFasterInMud()
    {
        GameObject player = StartGame(false)[0];
        // A pointer 300 pixels right of the screen's centre lies 3 units right of the camera, and
        // holding a for 10 frames sends the player that way.
        Run("mouse 300 0", "hold a", "run 10", "release a");
        Assert.True(player.transform.position.x > -3 && Velocity(player).x > 0);
        float speed = Velocity(player).x;
        Run("run 1");
        // Off mud, a frame keeps 0.99 of the speed. In the mud at (0, 2) the next frame keeps 0.95
        // of what is left, so a speed of 2 becomes 1.98 and then 1.881.
        Assert.Equal(speed * 0.99f, Velocity(player).x, 4);
        Place(player, 0, 2);
        Run("run 1");
        Assert.Equal(speed * 0.99f * 0.95f, Velocity(player).x, 4);
    }

    [Fact]
    public void FullChargeReversesVelocityOnce()
    {
        GameObject player = StartGame(false)[0];
        GameObject remote = UnityEngine.Object.Instantiate(player, new Vector3(3, -1, 0), player.transform.rotation);
        Image bar = Find<Image>("Button2Charge");
        // The bar is half full after 100 frames, and a press then leaves the velocity alone. The
        // press on frame 201, with the bar full, reverses this player's velocity, empties the bar,
        // plays UsePowerUp once and leaves the copy at (3, -1) still moving up.
        Run("run 100");
        Assert.Equal(0.5f, bar.rectTransform.localScale.y);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
        remote.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1);
        Run("hold s", "run 1", "release s", "run 99");
        Assert.True(Velocity(player).x > 0);
        Run("hold s", "run 1");
        Assert.True(Velocity(player).x < 0);
        Assert.Equal(0, bar.rectTransform.localScale.y);
        Assert.True(Velocity(remote).y > 0);
        Assert.Equal(1, output.ToString().Split("sound: UsePowerUp").Length - 1);
    }

    [Fact]
    public void OverlappingPlayersTakeEachOthersSpeedApartAtMostEvery10Steps()
    {
        GameObject[] players = StartGame(true);
        Place(players[0], -1, -3);
        Place(players[1], 1, -3);
        players[0].GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        players[1].GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
        for (int i = 0; i < 60 && Velocity(players[0]).x > 0; i++)
        {
            Run("run 1");
        }
        // Player 1 now moves right at more than twice player 0's speed after they started at 3 and
        // -1, and Bounce has played twice.
        Assert.True(Velocity(players[0]).x < 0 && Velocity(players[1]).x > 0);
        Assert.True(Velocity(players[1]).magnitude > 2 * Velocity(players[0]).magnitude);
        Assert.Equal(2, output.ToString().Split("sound: Bounce").Length - 1);

        PlayerVelocitySync sync = players[0].GetComponent<PlayerVelocitySync>();
        // A velocity sent right after the bounce is ignored, while one sent 11 frames later is
        // applied.
        sync.sendVelocity(new Vector2(5, 0));
        Run("run 1");
        Assert.True(Velocity(players[0]).x < 0);
        Run("run 9");
        sync.sendVelocity(new Vector2(5, 0));
        Run("run 1");
        Assert.True(Velocity(players[0]).x > 4);
    }

    [Fact]
    public void CarriedEnemyFlagScoresAtOwnFlag()
    {
        GameObject player = StartGame(false)[0];
        FlagPositionSync sync = player.GetComponent<FlagPositionSync>();
        // Standing at the player's own flag at (-4, 0) does nothing while no flag is carried; the
        // red flag is at (4, 0).
        Place(player, -4, 0);
        Run("run 1");
        Assert.False(sync.hasFlag);

        GameObject redFlag = GameObject.Find("RedFlag");
        Place(player, 4, 0);
        Run("run 1");
        // Once carried, the red flag sits on the player, tilted to -45 about z, and a red, partly
        // transparent trail copy is left behind.
        Place(player, 3, 1);
        Run("run 2");
        Assert.True(sync.hasFlag);
        Assert.Equal(player.transform.position, redFlag.transform.position);
        Assert.Equal(-45, redFlag.transform.rotation.eulerAngles.z, 3);
        Assert.Contains(Engine.objects, o => o.name == "Trail(Clone)" && o.GetComponent<SpriteRenderer>().color.r == 1 && o.GetComponent<SpriteRenderer>().color.a < 1);

        // Bringing it home scores one point, sends the red flag back to (4, 0) and updates the
        // blue score text.
        Place(player, -4, 0);
        Run("run 2");
        Assert.False(sync.hasFlag);
        Assert.Equal(1, sync.pointsScored);
        Assert.Equal(new Vector3(4, 0, 0), redFlag.transform.position);
        Assert.Equal("1", Find<Text>("bluePointsText").text);
        // A score call straight after a point adds nothing, while one made 30 frames later counts.
        sync.score();
        Assert.Equal(1, sync.pointsScored);
        Run("run 30");
        sync.score();
        Assert.Equal(2, sync.pointsScored);
    }

    [Fact]
    public void PlayerOffGroundDropsFlagShrinksAndRespawns()
    {
        GameObject player = StartGame(false)[0];
        // At (7, 0) the player is off the ground. The flag drops back to (4, 0), the player
        // shrinks in place below 0.15 within 20 frames, and 60 frames after the fall is back at
        // scale 0.2 on a blue spawn point.
        Place(player, 4, 0);
        Run("run 1");
        Place(player, 7, 0);
        Run("run 1");
        Assert.False(player.GetComponent<FlagPositionSync>().hasFlag);
        Assert.Equal(new Vector3(4, 0, 0), GameObject.Find("RedFlag").transform.position);
        Run("run 20");
        Assert.True(player.transform.localScale.x < 0.15f);
        Assert.Equal(new Vector3(7, 0, 0), player.transform.position);
        Run("run 40");
        Assert.Equal(0.2f, player.transform.localScale.x);
        Assert.Contains(player.transform.position, GameObject.FindGameObjectsWithTag("SpawnLocationB").Select(s => s.transform.position));
    }

    [Fact]
    public void HudShowsTeamScoresAndCountsDownTheClock()
    {
        GameObject[] players = StartGame(true);
        players[0].GetComponent<FlagPositionSync>().pointsScored = 2;
        players[1].GetComponent<FlagPositionSync>().pointsScored = 1;
        // Team totals of 2 and 1 give the blue bar 2 / (2 + 1) = 2/3 of its width.
        Run("run 1");
        Assert.Equal("2", Find<Text>("bluePointsText").text);
        Assert.Equal("1", Find<Text>("redPointsText").text);
        Assert.Equal(2f / 3, Find<Image>("blueBar").transform.localScale.x, 4);
        Assert.Equal("4:59", Find<Text>("timer").text);
        // The clock counts down from 5:00 at 50 frames a second, so 1 + 50 + 14949 = 15000 frames
        // is exactly 300 seconds, and the game ends on the next frame.
        Run("run 50");
        Assert.Equal("4:58", Find<Text>("timer").text);
        Run("run 14949");
        Assert.DoesNotContain("Ending Game...", output.ToString());
        Run("run 1");
        Assert.Contains("Ending Game...", output.ToString());
    }

    [Fact]
    public void CameraGlidesTowardPlayerAndBackgroundFollows()
    {
        GameObject player = StartGame(false)[0];
        Transform camera = Camera.main.transform;
        // In one frame the camera covers 3% of the way from the origin to the player, and the
        // background takes the camera's x.
        Run("run 1");
        Vector2 target = player.transform.position;
        Assert.Equal(target.x * 0.03f, camera.position.x, 4);
        Assert.Equal(target.y * 0.03f, camera.position.y, 4);
        Assert.Equal(camera.position.x, GameObject.Find("Background").transform.position.x);
    }
}
