/*
 * Runs one round of the fish game, from menu to game over. Start finds tagged scene objects, hides
 * the food templates and the game-over screen, and wires the start and game-over buttons.
 * StartGame may play a one-time tutorial, then spawns food and enemy fish on staggered LeanTween
 * delays, counts down, enables collisions and starts a one-second round timer. During play, Update
 * re-ranks all fish by points each frame for crowns and the HUD leaderboard, while food and growth
 * callbacks replace eaten food and recompute which colliders ignore each other. When the timer
 * reaches END_COUNTDOWN, a final countdown freezes the fish, stores the ranking and high score,
 * and shows the game-over leaderboard; its button shows an interstitial and reloads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/**
 * GameController.cs Description
 *
 * This is the main controller for the game, it keeps references to other
 * game objects and tracks the state of the game
 */
public class GameController : MonoBehaviour
{
    // Constants
    public int ENEMY_NUM = 5; /* Number of AI fish */
    /// <summary>
    /// Length of a round in seconds; StartTimer ticks it down to 0, and GetFormattedTimer shows 120
    /// as "02:00".
    /// </summary>
    public int ROUND_TIME = 120; /* 2 minutes */
    /// <summary>
    /// Remaining-seconds value at which StartTimer hands off to EndCountdown, which runs a HUD
    /// countdown of this many seconds before the round is scored.
    /// </summary>
    private int END_COUNTDOWN = 10; /* Countdown before game ends */
    /// <summary>
    /// Distance of each spawn slot from the origin, where the main fish sits; enemies land within
    /// 0.75 of a slot on each axis.
    /// </summary>
    private static float slotOffset = 2.5f;

    public Texture yellowBoxTexture;
    public Texture whiteBoxTexture;
    public Texture boxTexture;

    /// <summary>
    /// Side length of the square map; Start scales the map object to it, and GetRandomMapLocation
    /// places food inside it.
    /// </summary>
    public int MAP_SIZE;
    /// <summary>
    /// Counts of each food type that InitializeFood creates; each eaten item is replaced at once,
    /// so these counts hold for the whole round.
    /// </summary>
    public int START_PLANKTON;
    public int START_BAIT;
    public int START_PUFFER;
    public int START_CATCH;

    // Store variables
    private GameObject map;
    private GameObject mainFish;
    private GameObject basePlankton;
    private GameObject baseSmallBait;
    private GameObject basePuffer;
    private GameObject baseCatch;
    private GameObject bubbles;
    private GameObject enemyParent;
    private GameObject gameOverScreen;
    /// <summary>
    /// Eight enemy spawn points around the origin; InitializePlayers copies them and removes each
    /// slot it uses, so no two enemies share one, and ENEMY_NUM must not exceed eight.
    /// </summary>
    private Vector3[] startingSlots = new Vector3[] {
        new Vector3(slotOffset, 0, 0),
        new Vector3(-slotOffset, 0, 0),
        new Vector3(0, slotOffset, 0),
        new Vector3(slotOffset, slotOffset, 0),
        new Vector3(-slotOffset, slotOffset, 0),
        new Vector3(0, -slotOffset, 0),
        new Vector3(slotOffset, -slotOffset, 0),
        new Vector3(-slotOffset, -slotOffset, 0)
    };

    // Score board related
    class ScoreboardItem
    {
        public int value;
        public string name;
        public GameObject obj;
    }
    /// <summary>
    /// Ranking rebuilt every frame by Update; UpdateScoreBoard reads it for the live leaderboard.
    /// </summary>
    private List<ScoreboardItem> currentRank;
    /// <summary>
    /// Ranking frozen when the round ends; once set, UpdateScoreBoard stops updating the live
    /// leaderboard, and ShowGameOverScreen builds the final table from it.
    /// </summary>
    private List<ScoreboardItem> finalRank;

    private int finalScore;
    /// <summary>
    /// High score read from PlayerPrefs in Start; the final score must beat it to count as a new
    /// high score.
    /// </summary>
    private int startingHighScore;

    private BaseAnalytics analytics;

    /// <summary>
    /// Enemy colors; InitializePlayers removes each color it assigns so no two enemies match, which
    /// limits ENEMY_NUM to six. The main fish is always yellow and is not taken from this list.
    /// </summary>
    Color[] fishColors = new Color[]
    {
        new Color(0.85f, 0.00f, 0.00f),
        new Color(0.00f, 1.00f, 0.00f),
        new Color(0.35f, 0.63f, 1.00f),
        new Color(1.00f, 0.60f, 0.00f),
        new Color(0.87f, 0.33f, 0.85f),
        new Color(1.00f, 1.00f, 1.00f)
    };
    
    // Set animators to choose random one depending how many AI fishes remain
    public List<RuntimeAnimatorController> enemyAnimators;

    // Keep track game state
    private List<GameObject> allFishes = new List<GameObject>();
    /// <summary>
    /// Only the enemies; the countdown starts once its count reaches ENEMY_NUM.
    /// </summary>
    private List<GameObject> enemyFishes = new List<GameObject>();
    /// <summary>
    /// Every live food object; getNearbyObjects, UpdateCollisionLogic and the eaten callbacks use
    /// it, and each Generate method adds to it.
    /// </summary>
    private List<GameObject> foodList = new List<GameObject>();

    private bool gameStarted = false;
    private bool gameFinished = false;

    /// <summary>
    /// Seconds left in the round, decremented by StartTimer and read by GetTime.
    /// </summary>
    private int timerTime;

    // Tutorial
    private GameObject tutorialScreen;

    // Ads
    private TurtleAds ads;

    // UNITY LOGIC

    // Sets up the generators and fish and starts the game
    void Start()
    {
        // Start only prepares the scene; play begins when the start button calls StartGame.
        PelrovanLog.Log("Start Game Controller");

        // Raises LeanTween's limit on simultaneous tweens to 5000, since spawning, countdowns,
        // timers and leaderboard animations all run through it.
        LeanTween.init(5000);

        // FindWithTag returns only active objects, so every object looked up here must be active
        // when the scene loads; each food template is deactivated right after lookup, leaving it
        // as a hidden source for the Generate methods to copy.
        map = GameObject.FindWithTag("bounded_map_bounds");
        basePlankton = GameObject.FindWithTag("base_plankton");
        basePlankton.SetActive(false);
        baseSmallBait = GameObject.FindWithTag("small_bait");
        baseSmallBait.SetActive(false);
        basePuffer = GameObject.FindWithTag("puffer");
        basePuffer.SetActive(false);
        baseCatch = GameObject.FindWithTag("catch");
        baseCatch.SetActive(false);
        bubbles = GameObject.FindWithTag("bubble_particle_system");
        enemyParent = GameObject.FindWithTag("enemies");

        // Looked up before the game-over screen is deactivated below; once its parent is inactive,
        // FindWithTag would no longer find it.
        Button gameOverScreenMainButton = GameObject.FindWithTag("GAME_OVER_SCREEN_main_button").
            GetComponent<Button>();
        gameOverScreenMainButton.onClick.AddListener(ShowInterstitial);

        gameOverScreen = GameObject.FindWithTag("GAME_OVER_SCREEN");
        gameOverScreen.SetActive(false);

        // The map is scaled to MAP_SIZE on x and y; GetRandomMapLocation relies on this size when
        // placing food.
        map.transform.localScale = new Vector3(MAP_SIZE, MAP_SIZE, 1);

        Button startButton = GameObject.
            FindWithTag("start_button").
            GetComponent<Button>();
        startButton.onClick.AddListener(StartGame);

        // GetInt returns 0 when no high score has been saved yet, so any positive final score
        // counts as a new high score.
        this.startingHighScore = PlayerPrefs.GetInt("highscore");
        GameMenu.SetSubtitle("high: " + startingHighScore);

        tutorialScreen = GameObject.FindWithTag("TUTORIAL_SCREEN");
        // The tutorial screen is optional; when it is absent, StartGame skips straight to play.
        if (tutorialScreen)
        {
            tutorialScreen.SetActive(false);
        }

        GameObject mainFishContainer = GameObject.FindWithTag("main_fish");
        // The main fish is enlarged while the menu is shown; InitializePlayers sets it back to 1
        // before play.
        mainFishContainer.transform.localScale = new Vector3(3, 3, 3);

        this.ads = this.GetComponent<TurtleAds>();
        this.analytics = this.GetComponent<BaseAnalytics>();
    }

    /// <summary>
    /// Called by the game-over button. It disables the button so further clicks do nothing, asks
    /// TurtleAds for an interstitial, and reports to analytics whether it was shown or failed. The
    /// scene reloads right after the request returns; the finish callback reports separately
    /// whenever the ad ends.
    /// </summary>
    public void ShowInterstitial()
    {
        Button gameOverScreenMainButton = GameObject.FindWithTag("GAME_OVER_SCREEN_main_button").
            GetComponent<Button>();
        gameOverScreenMainButton.enabled = false;
        bool success = ads.ShowInterstitial(() =>
        {
            analytics.OnInterstitialFinished();
        });
        if (success == false)
        {
            analytics.OnInterstitialFailed();
        }
        else
        {
            analytics.OnInterstitialShown();
        }

        RestartScene();
    }

    public void RestartScene()
    {
        PelrovanLog.Log("Restarting scene");
        // Reloading the active scene by name resets all of this controller's state, so each new
        // round starts again from Start.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Start-button handler. On first launch, when a tutorial screen exists, it plays the tutorial
    /// and continues through TutorialDonePressed; otherwise it hides the menu and begins spawning
    /// at once.
    /// </summary>
    public void StartGame()
    {
        analytics.OnStartButton();
        int tutorialShown = PlayerPrefs.GetInt("tutorialShown");
        // Comparing the object to false uses Unity's object-to-bool conversion, so a missing
        // tutorial screen takes this branch.
        if (tutorialScreen == false || tutorialShown == 1)
        {
            GameMenu.ShowMenu(false);
            BeginIntroducingPlayers();
            return;
        }
        // The flag is saved before the tutorial plays, so it is shown at most once even if the
        // player quits partway through.
        PlayerPrefs.SetInt("tutorialShown", 1);
        this.ads.ShowBanner(false);
        analytics.OnTutorialShown();
        tutorialScreen.SetActive(true);
        tutorialScreen.GetComponent<Tutorial>().StartAnimation(TutorialDonePressed);
        GameMenu.ShowMenu(false);
    }

    /// <summary>
    /// Callback passed to the tutorial animation; it restores the banner hidden in StartGame and
    /// continues into the normal spawn sequence.
    /// </summary>
    void TutorialDonePressed()
    {
        this.ads.ShowBanner(true);
        tutorialScreen.SetActive(false);
        this.BeginIntroducingPlayers();
    }

    void BeginIntroducingPlayers()
    {
        HUD.ShowInfoModal("Waiting...");

        // Food is created before the players, and all colliders stay disabled until
        // StartCountdown, so nothing can be eaten during spawning.
        this.InitializeFood();
        this.InitializePlayers();
    }

    void InitializeFood()
    {
        for (int i = 0; i < START_PLANKTON; i++)
        {
            GeneratePlankton();
        }

        for (int i = 0; i < START_BAIT; i++)
        {
            GenerateBait();
        }

        for (int i = 0; i < START_PUFFER; i++)
        {
            GeneratePuffer();
        }

        for (int i = 0; i < START_CATCH; i++)
        {
            GenerateCatch();
        }
    }

    /// <summary>
    /// Sets up the main fish at the origin, then schedules one enemy spawn every 0.75 s. With five
    /// enemies the last spawns at 3.75 s, and the countdown begins 2 s later, at 5.75 s. The
    /// colors, slots and animators are drawn without replacement, so each enemy gets a unique slot,
    /// color and animator.
    /// </summary>
    void InitializePlayers()
    {
        // Shallow copy of color options that can be manipulated
        List<Color> colors = new List<Color>();
        colors.AddRange(fishColors);
        List<Vector3> slots = new List<Vector3>();
        slots.AddRange(startingSlots);

        string name = GameMenu.GetName();
        // The chosen name is saved to PlayerPrefs.
        PlayerPrefs.SetString("player_name", name);

        GameObject mainFishContainer = GameObject.FindWithTag("main_fish");
        // Undoes the 3x menu scale from Start, and must happen before the clones below, which copy
        // this container's current scale.
        mainFishContainer.transform.localScale = new Vector3(1, 1, 1);
        this.mainFish = mainFishContainer.GetComponent<FishContainer>().fish;
        this.mainFish.name = name;
        this.mainFish.transform.position = new Vector3(0, 0, 0);
        this.mainFish.GetComponent<FishController>().SetCollidersEnabled(false);
        this.mainFish.GetComponent<FishController>().SetColor(new Color(1.0f, 1.0f, 0.0f));
        this.mainFish.GetComponent<FishController>().SetName(name);
        allFishes.Add(mainFish);

        List<string> names = FishNames.generateRandom(ENEMY_NUM);

        for (int i = 0; i < this.ENEMY_NUM; i++)
        {
            int index = i;
            // Copying i into index gives each delayed closure its own value; the closure reads it
            // for the player number, the name, and the spawn delay of 0.75·(index+1) seconds.
            LeanTween.delayedCall(gameObject, 0.75f * (index + 1), () =>

            {
                // This function is called when the LeanTween finishes.
                int randomIndex = (int) (Random.value * slots.Count);
                // Each coordinate is jittered by a value in [-0.75, 0.75]; for slot (2.5, 0, 0),
                // Random.value 0.2 gives x = 2.5 + 0.3 − 0.75 = 2.05.
                var position = new Vector3(
                    slots[randomIndex].x + Random.value * 1.5f - 0.75f,
                    slots[randomIndex].y + Random.value * 1.5f - 0.75f,
                    slots[randomIndex].z
                );
                slots.RemoveAt(randomIndex);

                // Clones the whole main-fish container, so each enemy starts as a copy of the main
                // fish; every property set on the main fish above is then overwritten for the
                // enemy.
                GameObject fishClone = Instantiate(mainFishContainer, position, mainFish.transform.rotation);
                fishClone.name = names[index];

                GameObject enemyFish = fishClone.GetComponent<FishContainer>().fish;
                enemyFish.name = names[index];
                enemyFish.GetComponent<FishController>().playerNum = index + 1;
                // Starts the animation at a random time offset, so enemies do not animate in
                // lockstep.
                enemyFish.GetComponent<Animator>().Play(0, -1, Random.value * 3);
                enemyFish.GetComponent<FishController>().SetCollidersEnabled(false);
                int randomColor = (int) (Random.value * colors.Count);
                enemyFish.GetComponent<FishController>().SetColor(colors[randomColor]);
                enemyFish.GetComponent<FishController>().SetAnimator(enemyAnimators[randomColor]);
                enemyFish.GetComponent<FishController>().SetName(names[index]);
                colors.RemoveAt(randomColor);
                // Removing the same index from colors and enemyAnimators keeps the two lists
                // aligned for the next enemy; this mutates the serialized list itself, not a copy.
                enemyAnimators.RemoveAt(randomColor);

                this.enemyFishes.Add(enemyFish);
                this.allFishes.Add(enemyFish);

                // Each spawn callback checks the count, so only the one that adds the last enemy
                // schedules the countdown.
                if (enemyFishes.Count == this.ENEMY_NUM)
                {
                    // Add a delay then countdown
                    LeanTween.delayedCall(this.gameObject, 2.0f, () => {
                        this.StartCountdown();
                    });
                }
            });
        }
    }

    /// <summary>
    /// Shows the full round time, clears the waiting modal, and runs a 3-second HUD countdown. When
    /// it finishes, it marks the game started, turns on colliders and progress bars for every fish,
    /// applies the grow-level collision rules, and starts the round timer.
    /// </summary>
    void StartCountdown()
    {
        HUD.setTopLeft(GetFormattedTimer(this.ROUND_TIME));
        HUD.HideInfoModal();
        HUD.Countdown(3, 1.0f, () => {
            analytics.OnGameStarted();
            HUD.PopupTextCenter("GO!", 0.5f);
            this.gameStarted = true;
            foreach (GameObject fish in allFishes)
            {
                fish.GetComponent<FishController>().SetCollidersEnabled(true);
                fish.GetComponent<FishController>().progressBar.GetComponent<ProgressBar>().SetVisible(true);
            }
            // The collision rules must be applied after the colliders are re-enabled, so fish of
            // different grow levels ignore each other from the first frame of play.
            UpdateCollisionLogic();
            StartTimer();
        });
    }

    /// <summary>
    /// Runs the final countdown of END_COUNTDOWN seconds. When it ends, the main fish's points
    /// become the final score, the ranking is frozen into finalRank, and every fish stops moving,
    /// loses its colliders and progress bar, and returns to animation state 0. A new high score is
    /// saved, and the game-over screen appears after 4 s, or after 9 s when a new high score is
    /// shown.
    /// </summary>
    void EndCountdown()
    {
        HUD.Countdown(END_COUNTDOWN, 1.0f, () => {
            this.finalScore = mainFish.GetComponent<FishController>().points;
            analytics.OnGameEnded(finalScore.ToString());
            HUD.HideInfoModal();
            HUD.PopupTextCenter("TIME'S UP", 1.1f, 1.75f);
            // Apply listeners to all fish to not move and play sitting animation.
            this.finalRank = this.GetCurrentRank();

            // Setting gameStarted to false, together with finalRank above, stops UpdateScoreBoard
            // from sending further live leaderboard updates.
            this.gameStarted = false;
            this.gameFinished = true;

            HUD.HideLeaderboard();
            foreach (GameObject fish in allFishes)
            {
                fish.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                fish.GetComponent<FishController>().SetCollidersEnabled(false);
                fish.GetComponent<FishController>().progressBar.SetActive(false);
                fish.GetComponent<Animator>().SetInteger("fishState", 0);
                // Each closure captures its own fish from the foreach, so after 0.5 s every fish
                // restarts its animation at its own random offset.
                LeanTween.delayedCall(0.5f, () => {
                    fish.GetComponent<Animator>().Play(0, -1, Random.value * 3);
                });
            }

            // Update High score if needed
            bool newHighScore = this.finalScore > startingHighScore;
            if (newHighScore)
            {
                PlayerPrefs.SetInt("highscore", this.finalScore);
                analytics.OnNewHighScore();
            }

            LeanTween.delayedCall(4, () =>
            {
                HUD.ShowInfoModal("");
                if (newHighScore)
                {
                    HUD.PopupTextTop("NEW\nHIGHSCORE", 1.0f, 4.0f);

                    LeanTween.delayedCall(5.0f, () =>
                    {
                        this.ShowGameOverScreen();
                    });
                }
                else
                {
                    this.ShowGameOverScreen();
                }
            });
        });
    }

    /// <summary>
    /// The screen must be activated first: GameOver.ShowFullLeaderboard finds its component with
    /// FindWithTag, which does not find inactive objects. Labels hold only "rank. name", because
    /// GameOver shows each value in a separate text.
    /// </summary>
    void ShowGameOverScreen()
    {
        this.gameOverScreen.SetActive(true);
        List<HUD.LeaderboardItem> allItems = new List<HUD.LeaderboardItem>();
        int rank = 0;
        foreach (ScoreboardItem item in this.finalRank)
        {
            Color objColor = item.obj.GetComponent<FishController>().GetColor();
            var itemText = (rank + 1) + ". " +
                item.name;
            HUD.LeaderboardItem leaderboardItem = new HUD.LeaderboardItem(
                objColor, itemText, item.value, item.obj == mainFish
            );
            allItems.Add(leaderboardItem);
            rank++;
        }
        GameOver.ShowFullLeaderboard(allItems);
    }

    /**
     * Start a repeating 1 second timer for ROUND_TIME seconds
     */
    void StartTimer()
    {
        // The repeating call below runs ROUND_TIME times, once per second, so with 120 the counter
        // goes 119, 118, … down to 0. EndCountdown starts at END_COUNTDOWN (10), and the 60 s and
        // 30 s popups fire only when ROUND_TIME is above those values.
        this.timerTime = this.ROUND_TIME;
        HUD.setTopLeft(GetFormattedTimer(this.timerTime));
        LeanTween.delayedCall(gameObject, 1.0f, () =>
        {
            this.timerTime--;
            HUD.setTopLeft(GetFormattedTimer(this.timerTime));
            if (this.timerTime == this.END_COUNTDOWN)
            {
                EndCountdown();
            }
            else if (this.timerTime == 60)
            {
                HUD.PopupTextCenter(this.timerTime + "s remaining", 0.9f, 2.0f);
            }
            else if (this.timerTime == 30)
            {
                HUD.PopupTextCenter(this.timerTime + "s remaining", 0.9f, 2.0f);
            }
            else if (this.timerTime == 0)
            {
                // At zero the top-left timer text is cleared.
                HUD.setTopLeft("");
            }
        }).setRepeat(this.ROUND_TIME);
    }

    /// <summary>
    /// Formats seconds as two-digit minutes and seconds. The integer division truncates before
    /// Floor runs, so 125 gives "02:05" and 9 gives "00:09".
    /// </summary>
    string GetFormattedTimer(int t)
    {
        string minutes = Mathf.Floor(t / 60).ToString("00");
        string seconds = (t % 60).ToString("00");

        return string.Format("{0}:{1}", minutes, seconds);
    }

    /// <summary>
    /// Recomputes the ranking every frame, gives the crown only to the first-ranked fish and only
    /// when its points are nonzero, then pushes the ranking to the HUD leaderboard.
    /// </summary>
    void Update()
    {
        this.currentRank = this.GetCurrentRank();

        int i = 0;
        foreach (ScoreboardItem item in currentRank)
        {
            item.obj.GetComponent<FishController>().ShowCrown(i == 0 && item.value != 0);
            i++;
        }

        UpdateScoreBoard();
    }

    /// <summary>
    /// Assumes this object has a Camera. The bubble system follows it horizontally and stays one
    /// full screen height (twice the orthographic size) below it.
    /// </summary>
    void LateUpdate()
    {
        Bounds bounds = OrthographicBounds(GetComponent<Camera>());
        bubbles.transform.position = new Vector3(
            transform.position.x,
            transform.position.y - bounds.size.y,
            bubbles.transform.position.z
        );
    }

    // LOGIC AND HELPERS FUNCTIONS

    void GeneratePlankton()
    {
        // Copies the hidden template and activates the copy. Its local position is set while it
        // has no parent, so it is a world position; assigning the parent afterwards keeps that
        // world position.
        GameObject newFood = Instantiate(basePlankton);
        newFood.SetActive(true);
        newFood.transform.localPosition = GetRandomMapLocation();
        newFood.name = "BasePlankton";
        newFood.transform.parent = enemyParent.transform;
        foodList.Add(newFood);
    }

    void GenerateBait()
    {
        GameObject newFood = Instantiate(baseSmallBait);
        newFood.SetActive(true);
        newFood.transform.localPosition = GetRandomMapLocation();
        newFood.name = "SmallBait";
        newFood.transform.parent = enemyParent.transform;
        foodList.Add(newFood);

        // The new bait ignores collisions with every current food object, so food items do not
        // push each other around.
        foreach (GameObject food in foodList) {
            Physics.IgnoreCollision(food.GetComponent<Collider>(), newFood.GetComponent<Collider>());
        }
    }

    void GeneratePuffer()
    {
        GameObject newFood = Instantiate(basePuffer);
        newFood.SetActive(true);
        newFood.transform.localPosition = GetRandomMapLocation();
        newFood.name = "Puffer";
        newFood.transform.parent = enemyParent.transform;
        foodList.Add(newFood);

        foreach (GameObject food in foodList) {
            Physics.IgnoreCollision(food.GetComponent<Collider>(), newFood.GetComponent<Collider>());
        }
    }

    void GenerateCatch()
    {
        GameObject newFood = Instantiate(baseCatch);
        newFood.SetActive(true);
        newFood.transform.localPosition = GetRandomMapLocation();
        newFood.name = "Catch";
        newFood.transform.parent = enemyParent.transform;
        foodList.Add(newFood);

        foreach (GameObject food in foodList) {
            Physics.IgnoreCollision(food.GetComponent<Collider>(), newFood.GetComponent<Collider>());
        }
    }

    /**
     * Length of x and y sides of the orthographic bounds
     */
    public Bounds OrthographicBounds(Camera camera)
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        float height = camera.orthographicSize * 2;
        return new Bounds(
            camera.transform.position,
            new Vector3(height * aspect, height, 0.0f)
        );
    }

    /**
     * Use this to do collision detection, returns a list of GameObjects that are
     * within the specified distance of the specified GameObject
     */
    public List<GameObject> getNearbyObjects(GameObject o, float distance)
    {
        List<GameObject> nearbyObjs = new List<GameObject>();
        List<GameObject> allPowerUpsAndEnemies = new List<GameObject>();
        allPowerUpsAndEnemies.AddRange(allFishes);
        allPowerUpsAndEnemies.AddRange(foodList);

        // Remove self
        allPowerUpsAndEnemies.Remove(o);

        // Keeps each object's distance so the sort can reuse it instead of recomputing it.
        Dictionary<GameObject, float> distanceMap = new Dictionary<GameObject, float>();
        foreach (GameObject fish in allPowerUpsAndEnemies)
        {
            float dist = Vector3.Distance(fish.transform.position, o.transform.position);
            if (dist <= distance)
            {
                nearbyObjs.Add(fish);
                distanceMap.Add(fish, dist);
            }
        }
        
        nearbyObjs.Sort(delegate(GameObject p1, GameObject p2) {
            float dist1 = distanceMap[p1];
            float dist2 = distanceMap[p2];
            return (int) ((dist1 - dist2) * 10000);
        });
        return nearbyObjs;
    }

    /// <summary>
    /// Each eaten callback removes the food from foodList before destroying it, so no loop touches
    /// a destroyed object, then spawns a replacement to keep the count constant. Only the plankton
    /// callback skips UpdateCollisionLogic, so new plankton keeps its default collisions with every
    /// fish.
    /// </summary>
    public void PlanktonEaten(GameObject food)
    {
        this.foodList.Remove(food);
        Destroy(food);
        this.GeneratePlankton();
    }

    public void BaitEaten(GameObject food)
    {
        this.foodList.Remove(food);
        Destroy(food);
        this.GenerateBait();
        UpdateCollisionLogic();
    }

    public void PufferEaten(GameObject food)
    {
        this.foodList.Remove(food);
        Destroy(food);
        this.GeneratePuffer();
        UpdateCollisionLogic();
    }

    public void CatchEaten(GameObject food)
    {
        this.foodList.Remove(food);
        Destroy(food);
        this.GenerateCatch();
        UpdateCollisionLogic();
    }

    public void FishDidGrow(GameObject fish)
    {
        UpdateCollisionLogic();
    }

    /// <summary>
    /// Sets which collider pairs ignore each other. A fish ignores a food object when its grow
    /// level is at or above the food's eatLevel: level 2 ignores eatLevel 1 and 2 but collides with
    /// eatLevel 3. Two fish collide only when their grow levels match and neither is a ghost. Each
    /// pair is visited in both orders, with the same result.
    /// </summary>
    public void UpdateCollisionLogic()
    {
        foreach (GameObject food in foodList)
        {
            Food foodComponent = food.GetComponent<Food>();
            foreach (GameObject fish in allFishes)
            {
                FishController fishController = fish.GetComponent<FishController>();
                bool ignoreCollision = fishController.GetCurrentGrowLevel() >= foodComponent.eatLevel;
                Physics.IgnoreCollision(fish.GetComponent<Collider>(), food.GetComponent<Collider>(),
                    ignoreCollision);
            }
        }

        foreach (GameObject fish in allFishes)
        {
            FishController fishController = fish.GetComponent<FishController>();
            foreach (GameObject fish2 in allFishes)
            {
                if (fish == fish2)
                {
                    continue;
                }
                FishController fishController2 = fish2.GetComponent<FishController>();
                bool ignoreCollision = fishController.currentGrowLevel != fishController2.currentGrowLevel
                    || fishController2.IsGhost() || fishController.IsGhost();
                Physics.IgnoreCollision(fish.GetComponent<Collider>(), fish2.GetComponent<Collider>(),
                    ignoreCollision);
            }
        }
    }

    private void UpdateScoreBoard()
    {
        // Live updates happen only during play and before finalRank is set; before the first
        // Update, currentRank may still be null.
        if (this.finalRank == null && this.gameStarted)
        {
            if (this.currentRank == null)
            {
                return;
            }
            List<HUD.LeaderboardItem> allItems = new List<HUD.LeaderboardItem>();
            int rank = 0;
            foreach (ScoreboardItem item in this.currentRank)
            {
                Color objColor = item.obj.GetComponent<FishController>().GetColor();
                var itemText = (rank + 1) + ". " +
                    item.name + ": " + item.value;
                HUD.LeaderboardItem leaderboardItem = new HUD.LeaderboardItem(
                    objColor, itemText, item.value, item.obj == mainFish
                );
                allItems.Add(leaderboardItem);
                rank++;
            }

            HUD.SetLeaderboard(allItems);
        }
    }

    /// <summary>
    /// Builds one item per fish from its name and points, sorted highest first. With points 30 and
    /// 50, the comparator returns 50 − 30 = 20 for (30, 50), so 50 ranks first.
    /// </summary>
    private List<ScoreboardItem> GetCurrentRank()
    {
        List<ScoreboardItem> allItems = new List<ScoreboardItem>();
        foreach (GameObject fish in this.allFishes)
        {
            // Make an item out of each fish containing the score and the name
            ScoreboardItem data = new ScoreboardItem();
            data.obj = fish;
            data.name = fish.name;
            data.value = fish.GetComponent<FishController>().points;
            allItems.Add(data);
        }

        allItems.Sort(delegate(ScoreboardItem f1, ScoreboardItem f2) {
            float d1 = f1.obj.GetComponent<FishController>().points;
            float d2 = f2.obj.GetComponent<FishController>().points;
            return (int) (d2 - d1);
        });
        return allItems;
    }

    public bool HasStarted()
    {
        return gameStarted;
    }

    /// <summary>
    /// Picks a random point on the map, inside the outer band of width 1. With MAP_SIZE 20, mapSize
    /// is 18 and each coordinate falls in [−9, 9]. With an odd size such as 19 (mapSize 17),
    /// integer division gives 8, so the range is [−8, 9].
    /// </summary>
    public Vector3 GetRandomMapLocation()
    {
        var mapSize = MAP_SIZE - 2; // Includes bouncy walls
        var randomX = Random.value * mapSize - Mathf.Floor(mapSize / 2);
        var randomY = Random.value * mapSize - Mathf.Floor(mapSize / 2);

        return new Vector3(
            randomX,
            randomY,
            0
        );
    }

    public int GetTime()
    {
        return this.timerTime;
    }

    public bool IsGameFinished()
    {
        return this.gameFinished;
    }
}
