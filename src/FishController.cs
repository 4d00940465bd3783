using UnityEngine;

/**
 * FishController.cs Description
 *
 * Swims, eats and grows one fish. playerNum 0 is the player's fish and follows the held touch; the
 * others are AI fish that seek what they may eat. An eaten fish comes back as a ghost for a while.
 */
public class FishController : MonoBehaviour
{
    // Constants
    private static readonly int MAX_GROW_LEVEL = 3; /* Highest food eatLevel */
    private static readonly int GROW_POINTS = 10; /* Points per level to fill the bar */
    private static readonly int FISH_POINTS = 10; /* Points for eating a fish */
    private static readonly float GHOST_TIME = 3.0f;

    public int playerNum = 0;
    public int points = 0;
    public int currentGrowLevel = 0;
    public float speed = 3.0f;
    public float sightDistance = 5.0f;

    public GameObject progressBar;
    public GameObject crown;
    public GameObject shadow;

    private Color color;
    private bool ghost = false;
    private int levelPoints = 0;
    private Vector3 direction;

    void Update()
    {
        GameController gameController = GetGameController();
        if (!gameController.HasStarted())
        {
            return;
        }

        if (playerNum == 0)
        {
            SwimToTouch();
        }
        else
        {
            SwimToFood(gameController);
        }
        KeepInsideMap(gameController);

        // Fish and food within reach, nearest first
        float reach = transform.lossyScale.x * 0.5f;
        foreach (GameObject other in gameController.getNearbyObjects(gameObject, reach))
        {
            if (CanEat(other))
            {
                Eat(other, gameController);
            }
        }
    }

    void SwimToTouch()
    {
        Camera cam = Camera.main;
        Vector3 velocity = Vector3.zero;
        if (Input.GetMouseButton(0))
        {
            Vector3 target = cam.ScreenToWorldPoint(Input.mousePosition);
            Vector3 delta = new Vector3(target.x - transform.position.x, target.y - transform.position.y, 0);
            if (delta.magnitude > 0.1f)
            {
                velocity = delta.normalized * speed;
            }
        }
        GetComponent<Rigidbody>().velocity = velocity;
        cam.transform.position = new Vector3(transform.position.x, transform.position.y, cam.transform.position.z);
    }

    void SwimToFood(GameController gameController)
    {
        foreach (GameObject other in gameController.getNearbyObjects(gameObject, sightDistance))
        {
            if (CanEat(other))
            {
                direction = (other.transform.position - transform.position).normalized;
                break;
            }
        }
        if (direction.magnitude == 0)
        {
            direction = new Vector3(2 * Random.value - 1, 2 * Random.value - 1, 0).normalized;
        }
        GetComponent<Rigidbody>().velocity = direction * speed;
    }

    // The walls take one unit on each side of the map; an AI fish turns back at them.
    void KeepInsideMap(GameController gameController)
    {
        float limit = (gameController.MAP_SIZE - 2) / 2.0f;
        Vector3 p = transform.position;
        if (Mathf.Abs(p.x) > limit || Mathf.Abs(p.y) > limit)
        {
            transform.position = new Vector3(Mathf.Clamp(p.x, -limit, limit), Mathf.Clamp(p.y, -limit, limit), p.z);
            direction = direction * -1;
        }
    }

    /// <summary>
    /// Food up to this fish's grow level, and fish of a lower level when neither is a ghost.
    /// </summary>
    bool CanEat(GameObject other)
    {
        Food food = other.GetComponent<Food>();
        if (food != null)
        {
            return food.eatLevel <= currentGrowLevel;
        }
        FishController fish = other.GetComponent<FishController>();
        return fish.currentGrowLevel < currentGrowLevel && !fish.IsGhost() && !this.ghost;
    }

    void Eat(GameObject other, GameController gameController)
    {
        Food food = other.GetComponent<Food>();
        if (food == null)
        {
            other.GetComponent<FishController>().WasEatenBy(gameObject);
            AddPoints(FISH_POINTS);
            return;
        }

        AddPoints(food.points);
        switch (other.name)
        {
            case "BasePlankton":
                gameController.PlanktonEaten(other);
                break;
            case "SmallBait":
                gameController.BaitEaten(other);
                break;
            case "Puffer":
                gameController.PufferEaten(other);
                break;
            case "Catch":
                gameController.CatchEaten(other);
                break;
        }
    }

    void AddPoints(int amount)
    {
        this.points += amount;
        this.levelPoints += amount;
        if (playerNum == 0)
        {
            HUD.SetScore(this.points);
            HUD.PopupText(transform.position, "+" + amount, 1.5f);
        }

        // The bar fills toward the next level and starts again once the fish grows.
        float progress = (float) levelPoints / (GROW_POINTS * (currentGrowLevel + 1));
        if (progress >= 1 && currentGrowLevel < MAX_GROW_LEVEL)
        {
            currentGrowLevel++;
            levelPoints = 0;
            progress = 0;
            float size = 1 + 0.5f * currentGrowLevel;
            transform.localScale = new Vector3(size, size, 1);
            GetGameController().FishDidGrow(gameObject);
        }
        progressBar.GetComponent<ProgressBar>().UpdateProgress(progress);
    }

    /// <summary>
    /// Comes back as a ghost somewhere else on the map, without its name tag, for GHOST_TIME.
    /// </summary>
    void WasEatenBy(GameObject eater)
    {
        GameController gameController = GetGameController();
        this.ghost = true;
        transform.position = gameController.GetRandomMapLocation();
        shadow.GetComponent<Renderer>().enabled = false;
        gameController.FishDidGrow(gameObject);

        if (playerNum == 0)
        {
            HUD.ShowInfoModalTop("Eaten by " + eater.name);
            HUD.ShowInfoModalTimer(GHOST_TIME, HUD.HideInfoModal);
        }

        LeanTween.delayedCall(gameObject, GHOST_TIME, () =>
        {
            this.ghost = false;
            shadow.GetComponent<Renderer>().enabled = true;
            GetGameController().FishDidGrow(gameObject);
        });
    }

    public void SetCollidersEnabled(bool enabled)
    {
        GetComponent<Collider>().enabled = enabled;
    }

    public void SetColor(Color color)
    {
        this.color = color;
        progressBar.GetComponent<ProgressBar>().SetColor(color);
    }

    public Color GetColor()
    {
        return this.color;
    }

    /// <summary>
    /// The HUD's name tag follows the fish's shadow, so it hides while the fish is a ghost.
    /// </summary>
    public void SetName(string name)
    {
        HUD.NameDisplayItem item = new HUD.NameDisplayItem();
        item.mainObj = gameObject;
        item.shadowObj = shadow;
        item.name = name;
        item.primary = color;
        item.secondary = color;
        HUD.TrackName(item);
    }

    public void SetAnimator(RuntimeAnimatorController controller)
    {
        GetComponent<Animator>().runtimeAnimatorController = controller;
    }

    public void ShowCrown(bool show)
    {
        crown.SetActive(show);
    }

    public int GetCurrentGrowLevel()
    {
        return currentGrowLevel;
    }

    public bool IsGhost()
    {
        return ghost;
    }

    private static GameController GetGameController()
    {
        GameObject cameraObject = GameObject.FindWithTag("MainCamera");
        return cameraObject.GetComponent<GameController>();
    }
}
