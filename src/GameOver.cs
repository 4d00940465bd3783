/*
 * Builds and shows the full end-of-round leaderboard. GameController calls the static
 * ShowFullLeaderboard, which finds the one GameOver component through the GAME_OVER_SCREEN tag, so
 * that object must already be active. Each leaderboard item becomes a copy of a hidden template
 * panel, stacked down the middle panel, scaled in one after another, with the player's own row
 * pulsing. Panels are built only once; later calls just show the existing leaderboard again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public GameObject fullLeaderBoard;
    public GameObject fullLeaderBoardBasePanel;
    public GameObject middlePanel;

    private List<GameObject> fullLeaderBoardPanels = new List<GameObject>();
    void Start()
    {
        fullLeaderBoard.SetActive(false);
    }

    void Update()
    {}

    private void ShowFullLeaderboardPrivate(List<HUD.LeaderboardItem> items)
    {
        fullLeaderBoard.SetActive(true);
        // Once panels exist, later calls only make the leaderboard visible again and keep the rows
        // already built.
        if (this.fullLeaderBoardPanels.Count > 0)
        {
            return;
        }

        // Clear previous leaderboard
        foreach (GameObject fullLeaderBoardPanel in this.fullLeaderBoardPanels)
        {
            Destroy(fullLeaderBoardPanel);
        }

        this.fullLeaderBoardBasePanel.SetActive(false);
        Vector3 pos = this.fullLeaderBoardBasePanel.GetComponent<RectTransform>().anchoredPosition3D;

        int padding = 20;
        // Splits the middle panel's height evenly among the items, minus padding: a 600-unit panel
        // with 6 items gives rows 80 high, placed at y = 0, −100, −200 and so on.
        float height = this.middlePanel.GetComponent<RectTransform>().rect.height / items.Count - padding;
        float widthPadding = 140;


        RectTransform middlePanelRect = middlePanel.GetComponent<RectTransform>();
        Vector2 oldMiddle = middlePanelRect.anchoredPosition;
        int i = 0;
        foreach (HUD.LeaderboardItem item in items)
        {
            float yPos = -(height + padding) * i;
            GameObject panelCopy = Instantiate(this.fullLeaderBoardBasePanel);
            panelCopy.transform.SetParent(this.middlePanel.transform);
            panelCopy.SetActive(true);
            Vector3 panelCopyPos = panelCopy.GetComponent<RectTransform>().anchoredPosition3D;

            panelCopy.GetComponent<RectTransform>().offsetMin = new Vector2(widthPadding, 0);
            panelCopy.GetComponent<RectTransform>().offsetMax = new Vector2(-widthPadding, height);
            panelCopy.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, yPos, pos.z);
            // The template must have the rank/name text as child 0 and the value text as child 1.
            GameObject rankObj = panelCopy.transform.GetChild(0).gameObject;
            rankObj.GetComponent<Text>().text = item.text;
            rankObj.GetComponent<Text>().color = item.color;
            GameObject valueObj = panelCopy.transform.GetChild(1).gameObject;
            valueObj.GetComponent<Text>().text = item.value.ToString();
            valueObj.GetComponent<Text>().color = item.color;

            if (item.isUser)
            {
                panelCopy.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            }

            this.fullLeaderBoardPanels.Add(panelCopy);

            bool isUser = item.isUser;
            // Each row starts at zero scale, then grows to full size over 0.3 s after an i·0.2 s
            // delay, so rows appear top to bottom. The player's row then fades its background
            // alpha back and forth between 0.6 and 0.25 every 1.5 s.
            panelCopy.transform.localScale = new Vector3(0, 0, 0);
            LeanTween.delayedCall(i * 0.2f, () =>
            {
                LeanTween.scale(panelCopy, new Vector3(1, 1, 1), 0.3f).setOnComplete(() =>
                {
                    if (isUser)
                    {
                        LeanTween.value(panelCopy, (float value) =>
                        {
                            panelCopy.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, value);
                        }, 0.6f, 0.25f, 1.5f).setLoopPingPong();
                    }
                });
            });
            i++;
        }
    }

    private void ShowNewHighScorePrivate()
    {}

    public static void ShowFullLeaderboard(List<HUD.LeaderboardItem> items)
    {
        GetInstance().ShowFullLeaderboardPrivate(items);
    }

    public static void ShowNewHighScore()
    {
        GetInstance().ShowNewHighScorePrivate();
    }

    /// <summary>
    /// Looks the component up on each call instead of caching it, so it finds it only while the
    /// tagged object is active.
    /// </summary>
    private static GameOver GetInstance()
    {
        GameObject obj = GameObject.FindWithTag("GAME_OVER_SCREEN");
        return obj.GetComponent<GameOver>();
    }
}
