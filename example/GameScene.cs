/*
 * Assembles in code the scene the scripts expect. Every object comes from Make, which adds the
 * listed components, an optional tag and an optional parent. The scripts later reach these objects
 * by tag, or through the public fields filled in here. Build makes the map walls, the four food
 * templates, the player's fish and the four UI canvases, and last the camera object that carries
 * GameController and its settings. Children are positioned after they are parented, so every
 * offset set here is relative to the parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's one scene as the editor would: the objects that the scripts find by tag, their
/// components and the values set on public fields. Art is blank placeholders.
/// </summary>
public static class GameScene
{
    public const string NAME = "Game";

    public static void Build()
    {
        // The map is a unit square that GameController scales to MAP_SIZE; each wall is a tenth of
        // it thick, half of that inside the map.
        GameObject map = Make("Map", "bounded_map_bounds", null);
        // Each wall sits on an edge at ±0.5 and is 1.1 long, so it overlaps its neighbours at the
        // corners. For example, the top wall spans x from -0.55 to 0.55 and covers the ends of
        // both side walls. If the map is scaled to 20, the left wall spans x from -11 to -9.
        Wall(map, "MapBoundsLeft", new Vector3(-0.5f, 0), new Vector3(0.1f, 1.1f));
        Wall(map, "MapBoundsRight", new Vector3(0.5f, 0), new Vector3(0.1f, 1.1f));
        Wall(map, "MapBoundsTop", new Vector3(0, 0.5f), new Vector3(1.1f, 0.1f));
        Wall(map, "MapBoundsBottom", new Vector3(0, -0.5f), new Vector3(1.1f, 0.1f));

        // The arguments are eatLevel, points, speed and size. A fish may eat food whose eatLevel
        // is at most its grow level, so a fish at level 0 eats only plankton and one at level 3
        // eats all four. FishController.Eat switches on these object names to choose the
        // GameController callback, so the names here and the cases there must match.
        FoodTemplate("BasePlankton", "base_plankton", 0, 1, 0, 0.3f);
        FoodTemplate("SmallBait", "small_bait", 1, 3, 0.6f, 0.4f);
        FoodTemplate("Puffer", "puffer", 2, 5, 0.5f, 0.6f);
        FoodTemplate("Catch", "catch", 3, 10, 0.4f, 0.8f);
        Make("Bubbles", "bubble_particle_system", null);
        Make("Enemies", "enemies", null);
        MakeFish();

        MakeTutorial();
        MakeGameOverScreen();
        MakeMenu();
        MakeHud();

        // The MainCamera tag is how FishController finds GameController. The camera sits at z -10,
        // and SwimToTouch moves only its x and y.
        GameObject camera = Make("MainCamera", "MainCamera", null, typeof(Camera), typeof(GameController),
            typeof(TurtleAds), typeof(BaseAnalytics), typeof(FPSDisplay));
        camera.transform.position = new Vector3(0, 0, -10);
        GameController gameController = camera.GetComponent<GameController>();
        gameController.ENEMY_NUM = 5;
        gameController.ROUND_TIME = 120;
        // With MAP_SIZE 20, FishController.KeepInsideMap clamps each fish to ±(20 - 2) / 2 = ±9 on
        // each axis.
        gameController.MAP_SIZE = 20;
        gameController.START_PLANKTON = 40;
        gameController.START_BAIT = 12;
        gameController.START_PUFFER = 6;
        gameController.START_CATCH = 3;
        gameController.yellowBoxTexture = new Texture();
        gameController.whiteBoxTexture = new Texture();
        gameController.boxTexture = new Texture();
        gameController.enemyAnimators = new List<RuntimeAnimatorController>();
        for (int i = 0; i < 6; i++)
        {
            gameController.enemyAnimators.Add(new RuntimeAnimatorController { name = "EnemyAnimator" + i });
        }
    }

    private static void Wall(GameObject map, string name, Vector3 position, Vector3 scale)
    {
        // A wall has a Collider and no tag. The map is still at the origin with scale 1 when a
        // wall is parented to it, so the localPosition and localScale set next are in the map's
        // unit square.
        GameObject wall = Make(name, null, map, typeof(Collider));
        wall.transform.localPosition = position;
        wall.transform.localScale = new Vector3(scale.x, scale.y, 1);
    }

    private static void FoodTemplate(string name, string tag, int eatLevel, int points, float speed, float size)
    {
        // Only moving food gets a Rigidbody and RandomMovement. Plankton, with speed 0, stays
        // still, and the speed check below keeps it from asking for a RandomMovement it lacks.
        GameObject food = speed > 0 ?
            Make(name, tag, null, typeof(Food), typeof(Collider), typeof(Rigidbody), typeof(RandomMovement)) :
            Make(name, tag, null, typeof(Food), typeof(Collider));
        food.transform.localScale = new Vector3(size, size, 1);
        food.GetComponent<Food>().eatLevel = eatLevel;
        food.GetComponent<Food>().points = points;
        if (speed > 0)
        {
            food.GetComponent<RandomMovement>().speed = speed;
        }
    }

    private static void MakeFish()
    {
        // The container holds the main_fish tag and the FishContainer link, while the child holds
        // the controller, physics and collider. Code that finds the fish by tag must therefore go
        // through FishContainer.fish.
        GameObject container = Make("MainFish", "main_fish", null, typeof(FishContainer));
        GameObject fish = Make("Fish", null, container, typeof(FishController), typeof(Animator),
            typeof(Rigidbody), typeof(Collider), typeof(Renderer));
        container.GetComponent<FishContainer>().fish = fish;
        fish.GetComponent<Collider>().size = new Vector3(0.8f, 0.5f, 1);

        // The shadow, crown and progress bar are children of the fish. A copy made by Instantiate
        // therefore gets a controller that points at its own children, not at the player's.
        FishController controller = fish.GetComponent<FishController>();
        controller.shadow = Make("Shadow", null, fish, typeof(Renderer));
        controller.shadow.transform.localPosition = new Vector3(0, -0.4f);
        controller.crown = Make("Crown", null, fish, typeof(Renderer));
        controller.crown.transform.localPosition = new Vector3(0, 0.5f);
        controller.crown.SetActive(false);

        controller.progressBar = Make("ProgressBar", null, fish, typeof(ProgressBar));
        controller.progressBar.transform.localPosition = new Vector3(0, -0.6f);
        ProgressBar progressBar = controller.progressBar.GetComponent<ProgressBar>();
        progressBar.length = 1;
        progressBar.topLine = Make("TopLine", null, controller.progressBar, typeof(LineRenderer));
        progressBar.backLine = Make("BackLine", null, controller.progressBar, typeof(LineRenderer));
        progressBar.SetVisible(false);
    }

    private static void MakeTutorial()
    {
        // Tutorial.StartAnimation fades this CanvasGroup from alpha 0 to 1.
        GameObject tutorial = Make("Tutorial", "TUTORIAL_SCREEN", null, typeof(RectTransform), typeof(Canvas),
            typeof(CanvasGroup), typeof(Tutorial));
        MakeText("TutorialText", null, tutorial, "Hold a finger where you want to swim. Eat food and smaller " +
            "fish to grow, and keep away from bigger ones.");
        Make("DoneButton", "TUTORIAL_SCREEN_done_button", tutorial, typeof(RectTransform), typeof(Button));
    }

    private static void MakeGameOverScreen()
    {
        GameObject screen = Make("GameOverScreen", "GAME_OVER_SCREEN", null, typeof(RectTransform),
            typeof(Canvas), typeof(GameOver));
        MakeText("GameOverTitle", null, screen, "GAME OVER");
        GameOver gameOver = screen.GetComponent<GameOver>();
        gameOver.fullLeaderBoard = Make("FullLeaderboard", null, screen, typeof(RectTransform));
        gameOver.middlePanel = Make("MiddlePanel", null, gameOver.fullLeaderBoard, typeof(RectTransform));
        // The size is set by hand to 900 by 700, because no layout pass computes rect here.
        gameOver.middlePanel.GetComponent<RectTransform>().rect = new Rect(0, 0, 900, 700);
        gameOver.fullLeaderBoardBasePanel = Make("BasePanel", null, gameOver.middlePanel, typeof(RectTransform),
            typeof(Image));
        MakeText("RankText", null, gameOver.fullLeaderBoardBasePanel, "");
        MakeText("ValueText", null, gameOver.fullLeaderBoardBasePanel, "");
        // Input reaches this button only through its tag, as in "click
        // GAME_OVER_SCREEN_main_button". Program.Click ignores the button while the screen's
        // Canvas is disabled.
        Make("PlayAgainButton", "GAME_OVER_SCREEN_main_button", screen, typeof(RectTransform), typeof(Button));
    }

    private static void MakeMenu()
    {
        GameObject menu = Make("GameMenu", "game_menu", null, typeof(RectTransform), typeof(Canvas), typeof(GameMenu));
        MakeText("Subtitle", "GAME_MENU_subtitle", menu, "");
        GameObject nameField = Make("NameField", "GAME_MENU_name_field", menu, typeof(RectTransform),
            typeof(InputField));
        nameField.GetComponent<InputField>().textComponent = MakeText("NameFieldText", null, nameField, "");
        Make("StartButton", "start_button", menu, typeof(RectTransform), typeof(Button));
    }

    private static void MakeHud()
    {
        GameObject canvas = Make("HUD", "hud_canvas", null, typeof(RectTransform), typeof(Canvas), typeof(HUD));
        HUD hud = canvas.GetComponent<HUD>();
        // The popup, score and high-score texts each get a CanvasGroup as well. The score starts
        // at "0".
        MakeText("PopupText", "popup_text", canvas, "").gameObject.AddComponent<CanvasGroup>();
        MakeText("ScoreText", "score_text", canvas, "0").gameObject.AddComponent<CanvasGroup>();
        MakeText("HighScoreText", "high_score_text", canvas, "").gameObject.AddComponent<CanvasGroup>();
        MakeText("TopLeftText", "HUD_top_left_text", canvas, "");

        // Of the info modal's parts, only the modal and its main text are tagged. The top text,
        // timer, timer image and timer text are reached only through HUD's fields, and the timer
        // text is a child of the modal, not of the timer.
        GameObject infoModal = Make("InfoModal", "HUD_info_modal", canvas, typeof(RectTransform), typeof(Image));
        MakeText("InfoModalText", "HUD_info_modal_text", infoModal, "");
        hud.infoModalTextTop = MakeText("InfoModalTextTop", null, infoModal, "").gameObject;
        hud.infoModalTimer = Make("InfoModalTimer", null, infoModal, typeof(RectTransform));
        hud.infoModalTimerImage = Make("InfoModalTimerImage", null, hud.infoModalTimer, typeof(RectTransform),
            typeof(Image));
        hud.infoModalTimerText = MakeText("InfoModalTimerText", null, infoModal, "RESPAWNING");

        hud.leaderBoard = Make("Leaderboard", null, canvas, typeof(RectTransform));
        // The three leaderboard panels are stacked 50 apart, at y -475, -525 and -575, and each
        // holds one text.
        hud.panelOne = MakePanel("PanelOne", hud.leaderBoard, -475);
        hud.panelTwo = MakePanel("PanelTwo", hud.leaderBoard, -525);
        hud.panelThree = MakePanel("PanelThree", hud.leaderBoard, -575);
        hud.textOne = MakeText("TextOne", null, hud.panelOne, "").gameObject;
        hud.textTwo = MakeText("TextTwo", null, hud.panelTwo, "").gameObject;
        hud.textThree = MakeText("TextThree", null, hud.panelThree, "").gameObject;
        hud.nameDisplay = Make("NameDisplay", null, canvas, typeof(RectTransform));
    }

    private static GameObject MakePanel(string name, GameObject parent, float y)
    {
        GameObject panel = Make(name, null, parent, typeof(RectTransform), typeof(Image));
        panel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, y, 0);
        return panel;
    }

    private static Text MakeText(string name, string tag, GameObject parent, string text)
    {
        Text textComponent = Make(name, tag, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        textComponent.text = text;
        textComponent.font = new Font();
        return textComponent;
    }

    private static GameObject Make(string name, string tag, GameObject parent, params Type[] components)
    {
        GameObject obj = new GameObject(name, components);
        if (tag != null)
        {
            // With a null tag the object keeps its default tag.
            obj.tag = tag;
        }
        if (parent != null)
        {
            // SetParent keeps the world position. Every parent here is still at the origin with
            // scale 1 at this point, so the child's localPosition stays zero until a caller sets
            // it.
            obj.transform.SetParent(parent.transform);
        }
        return obj;
    }
}
