using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene that the start builds, from cleared player prefs and a fixed seed.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Holds everything written to Console since the last Launch; a relaunch swaps in a new writer,
    /// so earlier lines are gone, which lets Job2 check the second start on its own.
    /// </summary>
    private StringWriter output;

    /// <summary>
    /// Prefs are cleared before Launch so the menu shows defaults (high 0, name Fishy); Launch
    /// itself never clears them, so later relaunches keep any saved values.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Launch();
    }

    private void Launch()
    {
        // Seed 3 makes food layout and enemy picks repeat from run to run, which the exact counts
        // in these tests depend on.
        UnityEngine.Random.InitState(3);
        // Input is static, so a held press left by an earlier test or launch is released here.
        Input.held = false;
        output = new StringWriter();
        Console.SetOut(output);
        SceneManager.Register(GameScene.NAME, GameScene.Build);
        SceneManager.LoadScene(GameScene.NAME);
        // One frame lets the scene's start code run, so the menu texts are already printed when a
        // test begins.
        PlayerLoop.Frame();
    }

    private static GameController Controller => GameObject.FindWithTag("MainCamera").GetComponent<GameController>();
    private static FishController Player =>
        GameObject.FindWithTag("main_fish").GetComponent<FishContainer>().fish.GetComponent<FishController>();
    /// <summary>
    /// Fish whose playerNum is not 0; Job3 expects this to be empty while the player's fish exists,
    /// so the player is not counted.
    /// </summary>
    private static FishController[] Enemies =>
        UnityEngine.Object.FindObjectsOfType<FishController>().Where(f => f.playerNum != 0).ToArray();
    private static Food[] Foods(string name) =>
        UnityEngine.Object.FindObjectsOfType<Food>().Where(f => f.gameObject.name == name).ToArray();

    /// <summary>
    /// Keeps only the lines that begin with the prefix, in the order they were written.
    /// </summary>
    private List<string> Lines(string prefix) =>
        output.ToString().Split('\n').Where(l => l.StartsWith(prefix)).ToList();

    /// <summary>
    /// Each search resumes at the start of the previous match, so the lines must occur in the given
    /// order. The "\n" anchors each match to a line end, so "PopupText(Clone): 3" cannot match
    /// "PopupText(Clone): 30s remaining".
    /// </summary>
    private void AssertInOrder(params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            at = output.ToString().IndexOf(line + "\n", at);
            Assert.True(at >= 0, "missing in order: " + line);
        }
    }

    /// <summary>
    /// Skips the tutorial and plays the intro until just after GO!.
    /// </summary>
    private void StartRound(int roundTime = 120)
    {
        // Setting the flag first skips the tutorial. The 9 seconds cover the intro traced in Job3
        // (0.1 + 0.75 + 3 + 2.1 + 3 ≈ 8.95), so the run stops just after GO!.
        PlayerPrefs.SetInt("tutorialShown", 1);
        // Job7 passes 15 so that Run(16) reaches the end of the round.
        Controller.ROUND_TIME = roundTime;
        Program.Click("start_button");
        PlayerLoop.Run(9);
    }

    /// <summary>
    /// Turning off the controller stops a fish steering, and zeroing its velocity stops it drifting
    /// from where a test places it.
    /// </summary>
    private static void Hold(params FishController[] fishes)
    {
        foreach (FishController fish in fishes)
        {
            fish.enabled = false;
            fish.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    [Fact]
    public void Job1_MenuShowsSavedHighScoreAndName()
    {
        // With prefs cleared the menu shows a high score of 0 and the default name.
        AssertInOrder("Subtitle: high: 0", "NameFieldText: Fishy");
        PlayerPrefs.SetInt("highscore", 42);
        PlayerPrefs.SetString("player_name", "Ann");
        Launch();
        AssertInOrder("Subtitle: high: 42", "NameFieldText: Ann");
    }

    [Fact]
    public void Job2_TutorialPlaysTheFirstTimeOnly()
    {
        // On the first start the menu canvas hides and the flag is saved at once, but "Waiting..."
        // appears only after the tutorial's done button is pressed.
        Program.Click("start_button");
        Assert.False(GameObject.FindWithTag("game_menu").GetComponent<Canvas>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialShown"));
        PlayerLoop.Run(1);
        Assert.DoesNotContain("Waiting...", output.ToString());
        Program.Click("TUTORIAL_SCREEN_done_button");
        PlayerLoop.Run(0.1f);
        Assert.Null(GameObject.FindWithTag("TUTORIAL_SCREEN"));
        AssertInOrder("Tenjin: OnStartButton", "Ads: banner hidden", "Tenjin: OnTutorialShown",
            "Ads: banner shown at Bottom", "InfoModalText: Waiting...");

        // The relaunch keeps tutorialShown = 1, so the second start goes straight to waiting.
        Launch();
        Program.Click("start_button");
        PlayerLoop.Run(0.1f);
        Assert.DoesNotContain("OnTutorialShown", output.ToString());
        AssertInOrder("Tenjin: OnStartButton", "InfoModalText: Waiting...");
    }

    [Fact]
    public void Job3_IntroLaysOutFoodAndFishThenCountsDown()
    {
        PlayerPrefs.SetInt("tutorialShown", 1);
        GameObject.FindWithTag("GAME_MENU_name_field").GetComponent<InputField>().text = "Ann";
        Program.Click("start_button");
        PlayerLoop.Run(0.1f);
        // Food counts are checked by object name, since all kinds share the Food component.
        Assert.Equal(new[] { 40, 12, 6, 3 }, new[] { "BasePlankton", "SmallBait", "Puffer", "Catch" }.Select(n => Foods(n).Length));
        Assert.Equal("Ann", Player.gameObject.name);
        Assert.Equal("Ann", PlayerPrefs.GetString("player_name", ""));
        Assert.Equal(new Color(1, 1, 0), Player.GetColor());
        // The player spawns yellow at the origin before any enemy appears.
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.Empty(Enemies);

        // The first enemy joins after 0.75 s; three seconds later there are five, each with its
        // own name, color and animator.
        PlayerLoop.Run(0.75f);
        Assert.Single(Enemies);
        PlayerLoop.Run(3);
        Assert.Equal(5, Enemies.Select(e => e.gameObject.name).Distinct().Count());
        Assert.Equal(5, Enemies.Select(e => e.GetColor()).Distinct().Count());
        Assert.Equal(5, Enemies.Select(e => e.GetComponent<Animator>().runtimeAnimatorController).Distinct().Count());
        PlayerLoop.Run(2.1f);
        Assert.Contains("PopupText(Clone): 3", output.ToString());
        // The player's collider stays off through the countdown and turns on for every fish after
        // GO!.
        Assert.False(Player.GetComponent<Collider>().enabled);

        PlayerLoop.Run(3);
        AssertInOrder("InfoModalText: Waiting...", "TopLeftText: 02:00", "PopupText(Clone): 3", "PopupText(Clone): 2",
            "PopupText(Clone): 1", "Tenjin: OnGameStarted", "PopupText(Clone): GO!");
        Assert.True(Controller.HasStarted());
        foreach (FishController fish in Enemies.Append(Player))
        {
            Assert.True(fish.GetComponent<Collider>().enabled);
            Assert.True(fish.progressBar.GetComponent<ProgressBar>().topLine.activeSelf);
        }
    }

    [Fact]
    public void Job4_ClockCountsDownWithPopupsAndEndCountdown()
    {
        StartRound();
        PlayerLoop.Run(121);
        // Expected clock: 120 down to 1 as mm:ss, e.g. t = 75 gives "01:15", then an empty text at
        // the end. Exact equality means each second is printed only once.
        List<string> clock = Enumerable.Range(1, 120).Reverse().Select(t => $"TopLeftText: {t / 60:00}:{t % 60:00}").ToList();
        clock.Add("TopLeftText: ");
        Assert.Equal(clock, Lines("TopLeftText:"));
        AssertInOrder(new[] { "TopLeftText: 01:00", "PopupText(Clone): 60s remaining", "TopLeftText: 00:30",
            "PopupText(Clone): 30s remaining", "TopLeftText: 00:10" }
            .Concat(Enumerable.Range(1, 10).Reverse().Select(i => "PopupText(Clone): " + i))
            .Append("PopupText(Clone): TIME'S UP").ToArray());
    }

    [Fact]
    public void Job5_FishSwimEatGrowAndEatSmallerFish()
    {
        StartRound();
        FishController player = Player;
        // One plankton is moved onto the player each frame; ten bites give 10 points and level 1,
        // and the plankton count is back at 40 afterward.
        for (int i = 0; i < 10; i++)
        {
            Foods("BasePlankton")[0].transform.position = player.transform.position;
            PlayerLoop.Frame();
        }
        Assert.Equal(10, player.points);
        Assert.Equal(1, player.currentGrowLevel);
        Assert.Equal(40, Foods("BasePlankton").Length);
        AssertInOrder("ScoreText: 1", "PopupText(Clone): +1", "ScoreText: 10");

        // Eating a level-0 enemy adds 10 points (10 → 20). The victim becomes a ghost pushed more
        // than 0.5 away with its shadow hidden, and it recovers after about 3 s.
        FishController enemy = Enemies.First(e => e.currentGrowLevel == 0);
        enemy.transform.position = player.transform.position;
        PlayerLoop.Frame();
        Assert.Equal(20, player.points);
        Assert.True(enemy.IsGhost());
        Assert.True(Vector3.Distance(enemy.transform.position, player.transform.position) > 0.5f);
        Assert.False(enemy.shadow.GetComponent<Renderer>().enabled);
        PlayerLoop.Run(3.1f);
        Assert.False(enemy.IsGhost());
        Assert.True(enemy.shadow.GetComponent<Renderer>().enabled);

        Vector3 start = player.transform.position;
        // The screen is 1080×1920 (centre 540, 960), so the mouse sits 360 px right of centre;
        // half a second moves the player about 1.5 units, and the camera trails by at most 0.1.
        Input.mousePosition = new Vector3(900, 960);
        Input.held = true;
        PlayerLoop.Run(0.5f);
        Assert.InRange(player.transform.position.x - start.x, 1.4f, 1.6f);
        Assert.InRange(Camera.main.transform.position.x, player.transform.position.x - 0.1f, player.transform.position.x);
        Assert.Contains(Enemies, e => e.points > 0);
    }

    [Fact]
    public void Job5_EatRules_FoodAboveTheLevelAndGhostsAreNotEaten()
    {
        StartRound();
        FishController player = Player;
        // Enemies are frozen so only the player can eat; the bait survives because it is above
        // level 0. Assert.True on a GameObject uses Unity's bool conversion, which is false once
        // destroyed.
        Hold(Enemies);
        Food bait = Foods("SmallBait")[0];
        bait.transform.position = player.transform.position;
        PlayerLoop.Frame();
        Assert.True(bait.gameObject);

        // A grown enemy eats another, which stays a ghost for three seconds.
        FishController hunter = Enemies[0], ghost = Enemies[1];
        // The hunter is enabled for one frame only, long enough to eat; the ghost then sits on a
        // level-1 player without being eaten or pushed.
        hunter.currentGrowLevel = 1;
        hunter.enabled = true;
        ghost.transform.position = hunter.transform.position;
        PlayerLoop.Frame();
        hunter.enabled = false;
        Assert.True(ghost.IsGhost());
        player.currentGrowLevel = 1;
        ghost.transform.position = player.transform.position;
        PlayerLoop.Frame();
        Assert.Equal(player.transform.position, ghost.transform.position);
    }

    /// <summary>
    /// Records every object the player's collider touches, on enter or stay, so a single frame of
    /// overlap is enough to show up.
    /// </summary>
    private class Contacts : MonoBehaviour
    {
        public HashSet<GameObject> touched = new HashSet<GameObject>();

        void OnCollisionStay(Collision collision) => touched.Add(collision.gameObject);
        void OnCollisionEnter(Collision collision) => touched.Add(collision.gameObject);
    }

    [Fact]
    public void Job5_CollisionsFollowGrowLevelsAndGhosts()
    {
        StartRound();
        FishController player = Player;
        FishController same = Enemies[0], bigger = Enemies[1], hunter = Enemies[2];
        Hold(Enemies.Append(player).ToArray());
        Contacts contacts = player.gameObject.AddComponent<Contacts>();
        // UpdateCollisionLogic runs after the level change so the collision rules see it; only the
        // same-level enemy and the puffer should collide with the player.
        bigger.currentGrowLevel = 1;
        Controller.UpdateCollisionLogic();
        GameObject plankton = Foods("BasePlankton")[0].gameObject, puffer = Foods("Puffer")[0].gameObject;
        foreach (GameObject obj in new[] { same.gameObject, bigger.gameObject, plankton, puffer })
        {
            obj.transform.position = player.transform.position;
        }
        PlayerLoop.Frame();
        Assert.Equal(new HashSet<GameObject> { same.gameObject, puffer }, contacts.touched);

        hunter.currentGrowLevel = 1;
        // The eat happens at (5,5), away from the player, so it cannot touch the player's
        // contacts.
        hunter.transform.position = same.transform.position = new Vector3(5, 5);
        hunter.enabled = true;
        PlayerLoop.Frame();
        hunter.enabled = false;
        Assert.True(same.IsGhost());
        same.transform.position = player.transform.position;
        contacts.touched.Clear();
        PlayerLoop.Frame();
        Assert.DoesNotContain(same.gameObject, contacts.touched);
        // After the 3 s ghost period the same fish collides with the player again.
        PlayerLoop.Run(3);
        same.transform.position = player.transform.position;
        PlayerLoop.Frame();
        Assert.Contains(same.gameObject, contacts.touched);
    }

    [Fact]
    public void Job5_NearbyObjectsAreCutByDistanceAndSortedNearestFirst()
    {
        StartRound();
        GameObject player = Player.gameObject;
        // Radius 4 is inclusive; the list must be nearest first, hold every food and enemy within
        // it and leave out the object asked about.
        List<GameObject> near = Controller.getNearbyObjects(player, 4);
        List<float> distances = near.Select(o => Vector3.Distance(o.transform.position, player.transform.position)).ToList();
        Assert.Equal(distances.OrderBy(d => d), distances);
        int expected = UnityEngine.Object.FindObjectsOfType<Food>().Select(f => f.gameObject)
            .Concat(Enemies.Select(e => e.gameObject))
            .Count(o => Vector3.Distance(o.transform.position, player.transform.position) <= 4);
        Assert.Equal(expected, near.Count);
        Assert.DoesNotContain(player, near);
    }

    [Fact]
    public void Job5_ProgressBarClampsItsTopLine()
    {
        ProgressBar bar = Player.progressBar.GetComponent<ProgressBar>();
        LineRenderer top = bar.topLine.GetComponent<LineRenderer>();
        // Each 0.3 s run lets the bar settle. 0.25 puts the end at x = -0.25, 1.5 stops at 0.5,
        // and a negative value hides the line.
        bar.UpdateProgress(0.25f);
        PlayerLoop.Run(0.3f);
        Assert.Equal(-0.25f, top.GetPosition(1).x, 3);
        bar.UpdateProgress(1.5f);
        PlayerLoop.Run(0.3f);
        Assert.Equal(0.5f, top.GetPosition(1).x, 3);
        bar.UpdateProgress(-1);
        PlayerLoop.Run(0.3f);
        Assert.False(top.enabled);
    }

    [Fact]
    public void Job6_LiveBoardCrownAndNameTags()
    {
        StartRound();
        FishController[] enemies = Enemies;
        Hold(enemies.Append(Player).ToArray());
        foreach (FishController fish in enemies.Append(Player))
        {
            // With all points at zero no fish wears the crown.
            fish.points = 0;
        }
        PlayerLoop.Frame();
        Assert.DoesNotContain(enemies.Append(Player), f => f.crown.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            // Enemies get 5, 4 and 3 points, so only enemies[0] should be crowned.
            enemies[i].points = 5 - i;
        }
        // x = 100 is off screen, so that enemy's name tag shows "●" instead of its name.
        enemies[4].transform.position = new Vector3(100, 0);
        PlayerLoop.Frame();
        Assert.True(enemies[0].crown.activeSelf);
        Assert.Single(Enemies.Append(Player), f => f.crown.activeSelf);
        // Substring(9) drops "TextOne: ".
        Assert.Equal($"1. {enemies[0].gameObject.name}: 5", Lines("TextOne:").Last().Substring(9));
        // The player ties at 0 with two enemies, so its rank may be anywhere from 4 to 6.
        Assert.Matches("^TextThree: [4-6]\\. Fishy: 0$", Lines("TextThree:").Last());
        Assert.Contains($"NAME_{enemies[4].gameObject.name}: ●", Lines("NAME_"));
        Assert.Contains("NAME_Fishy: Fishy", Lines("NAME_"));
    }

    [Fact]
    public void Job6_ThirdPanelShowsTheUserBelowTheTopTwo()
    {
        HUD hud = GameObject.FindWithTag("hud_canvas").GetComponent<HUD>();
        foreach (int user in new[] { 1, 2, 4 })
        {
            // Scores run 6 down to 1 and the user is flagged at the given index. When the user is
            // in the top three, the third panel shows third place at y -575; when the user is 5th,
            // it shows the user's row at -600.
            HUD.SetLeaderboard(Enumerable.Range(0, 6).Select(i => new HUD.LeaderboardItem(
                new Color(), (i + 1) + ". fish", 6 - i, i == user)).ToList());
            string third = hud.textThree.GetComponent<Text>().text;
            Assert.Equal(user == 4 ? "5. fish" : "3. fish", third);
            Assert.Equal(user == 4 ? -600 : -575, hud.panelThree.GetComponent<RectTransform>().anchoredPosition3D.y);
        }
    }

    [Fact]
    public void Job6_OffScreenMarkersArePinnedToTheScreenEdge()
    {
        StartRound();
        Hold(Enemies.Append(Player).ToArray());
        FishController enemy = Enemies[0];
        // The test treats the second child of the name display as the tag of Enemies[0].
        Transform tag = GameObject.FindWithTag("hud_canvas").GetComponent<HUD>().nameDisplay.transform.GetChild(1);
        enemy.transform.position = Camera.main.transform.position + new Vector3(100, 0.4f);
        PlayerLoop.Frame();
        // An enemy far to the right is pinned to x = 1080 − 35/1.5 ≈ 1056.67 at mid-height 960;
        // one far above goes to x 540, y 1920 − 35 = 1885.
        Assert.Equal(1080 - 35 / 1.5f, tag.position.x, 2);
        Assert.Equal(960, tag.position.y, 2);
        enemy.transform.position = Camera.main.transform.position + new Vector3(0, 100);
        // Two frames give the tag time to move to its new edge.
        PlayerLoop.Run(2 / 60f);
        Assert.Equal(540, tag.position.x, 2);
        Assert.Equal(1920 - 35, tag.position.y, 2);
    }

    [Fact]
    public void Job7_EndOfRoundSavesABeatenHighScoreAndShowsTheFinalBoard()
    {
        StartRound(15);
        // Seven points beat the cleared high score of 0, so the final score is saved.
        Player.points = 7;
        PlayerLoop.Run(16);
        Assert.All(Enemies.Append(Player), f => Assert.Equal(Vector3.zero, f.GetComponent<Rigidbody>().velocity));
        int score = Player.points;
        Assert.Equal(score, PlayerPrefs.GetInt("highscore"));
        AssertInOrder("Tenjin: OnGameEnded " + score, "Tenjin: OnNewHighScore", "PopupText(Clone): TIME'S UP");
        // The "NEW" popup appears within 4 s of the end, and the final board within another 6.5 s.
        PlayerLoop.Run(4);
        AssertInOrder("PopupText(Clone): NEW");
        PlayerLoop.Run(6.5f);
        // Substring(11) drops "ValueText: "; the six scores must be in descending order.
        List<int> values = Lines("ValueText: ").Select(l => int.Parse(l.Substring(11))).ToList();
        Assert.Equal(6, values.Count);
        Assert.Equal(values.OrderByDescending(v => v), values);
        int playerRank = Lines("RankText: ").FindIndex(l => l.EndsWith(". Fishy"));
        // The player's row is the child one past its rank index; it is tinted red with partial
        // alpha.
        Image playerRow = GameObject.FindWithTag("GAME_OVER_SCREEN").GetComponent<GameOver>().middlePanel.transform
            .GetChild(playerRank + 1).GetComponent<Image>();
        Assert.Equal(1, playerRow.color.r);
        Assert.InRange(playerRow.color.a, 0.25f, 0.6f);
    }

    [Fact]
    public void Job7_AnUnbeatenHighScoreStays()
    {
        // A 15 s round cannot reach 100000, so the saved score must stay and no "NEW" or
        // high-score event may appear.
        PlayerPrefs.SetInt("highscore", 100000);
        Launch();
        StartRound(15);
        PlayerLoop.Run(30);
        Assert.Equal(100000, PlayerPrefs.GetInt("highscore"));
        Assert.DoesNotContain("NEW", output.ToString());
        Assert.DoesNotContain("OnNewHighScore", output.ToString());
        Assert.Contains("GameOverTitle: GAME OVER", output.ToString());
    }

    [Fact]
    public void Job8_PlayAgainShowsAnInterstitialAndReloadsTheMenu()
    {
        StartRound(15);
        PlayerLoop.Run(30);
        Program.Click("GAME_OVER_SCREEN_main_button");
        // The second click finds the button already gone and logs "nothing clicked", so only one
        // interstitial is shown.
        Program.Click("GAME_OVER_SCREEN_main_button");
        PlayerLoop.Run(0.1f);
        Assert.Single(Lines("Ads: interstitial shown"));
        Assert.Contains("Tenjin: OnInterstitialShown", output.ToString());
        AssertInOrder("Ads: interstitial shown", "Tenjin: OnInterstitialFinished", "PelrovanLog: Restarting scene",
            "nothing clicked: GAME_OVER_SCREEN_main_button is not on screen", "PelrovanLog: Start GameMenu");
        Assert.True(GameObject.FindWithTag("game_menu").GetComponent<Canvas>().enabled);
        Assert.False(Controller.HasStarted());
    }

    [Fact]
    public void Job9_TenjinConnectsAtLaunchAndOnEveryResume()
    {
        Assert.Single(Lines("Tenjin: connect"));
        // Pausing does not connect; each resume does, so launch plus two resumes gives 3.
        PlayerLoop.Broadcast("OnApplicationPause", true);
        Assert.Single(Lines("Tenjin: connect"));
        PlayerLoop.Broadcast("OnApplicationPause", false);
        PlayerLoop.Broadcast("OnApplicationPause", true);
        PlayerLoop.Broadcast("OnApplicationPause", false);
        Assert.Equal(3, Lines("Tenjin: connect").Count);
    }

    [Fact]
    public void Job10_MovingFoodKeepsItsSpeedAndTurnsAtTheWalls()
    {
        StartRound();
        Hold(Enemies.Append(Player).ToArray());
        // After 60 s every moving food keeps its speed and stays within ±9.5 on both axes.
        PlayerLoop.Run(60);
        RandomMovement[] movers = UnityEngine.Object.FindObjectsOfType<RandomMovement>();
        Assert.Equal(21, movers.Length);
        foreach (RandomMovement mover in movers)
        {
            Assert.Equal(mover.speed, mover.GetComponent<Rigidbody>().velocity.magnitude, 3);
            Assert.InRange(Math.Abs(mover.transform.position.x), 0, 9.5f);
            Assert.InRange(Math.Abs(mover.transform.position.y), 0, 9.5f);
        }
    }

    [Fact]
    public void Job11_FpsShowsOnlyInADebugBuild()
    {
        Assert.NotEmpty(Lines("GUI: "));
        try
        {
            // The flag is static, so the finally block restores it and the change cannot leak into
            // later tests.
            UnityEngine.Debug.isDebugBuild = false;
            Launch();
            PlayerLoop.Run(1);
            Assert.Empty(Lines("GUI: "));
        }
        finally
        {
            UnityEngine.Debug.isDebugBuild = true;
        }
    }

    [Fact]
    public void Job12_LogReachesTheConsole()
    {
        // Log output appears on Console with a "PelrovanLog: " prefix.
        PelrovanLog.Log("hello");
        Assert.Contains("PelrovanLog: hello", Lines("PelrovanLog: "));
    }
}
