/*
 * Drives the on-screen HUD: score and corner texts, floating popup texts, an info modal with an
 * optional fill timer, a three-slot leaderboard, and name labels that follow tracked objects.
 * Start caches tagged UI objects and hides the popup template, modal, timer and leaderboard. The
 * static wrappers find this component on the "hud_canvas" object on every call and forward to
 * private instance methods. Popups and name labels are clones of the popup template, LeanTween
 * schedules every fade, scale and delayed call, and LateUpdate repositions each tracked label
 * every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class HUD : MonoBehaviour {

  /// <summary>
  /// Template only; it stays inactive, and clones are activated for popups and name labels.
  /// </summary>
  private GameObject popupTextObject;
  private Text scoreText, highScoreText, topLeftText;
  private GameObject infoModal;
  private Text infoModalText;
  public GameObject infoModalTextTop;
  public GameObject infoModalTimerImage;
  public GameObject infoModalTimer;
  public Text infoModalTimerText;
  public GameObject leaderBoard;
  public GameObject panelOne, panelTwo, panelThree;
  public GameObject textOne, textTwo, textThree;
  public GameObject nameDisplay;
  /// <summary>
  /// Keys use reference identity, since NameDisplayItem does not override Equals; entries are added
  /// by TrackName and never removed, and tracking the same item twice makes Dictionary.Add throw.
  /// </summary>
  private Dictionary<NameDisplayItem, GameObject> nameMap = new Dictionary<NameDisplayItem, GameObject>();

  // Use this for initialization
  void Start () {
    popupTextObject = GameObject.FindWithTag ("popup_text");
    popupTextObject.SetActive (false);
    scoreText = GameObject.FindWithTag ("score_text").GetComponent<Text>();
    highScoreText = GameObject.FindWithTag ("high_score_text").GetComponent<Text>();
    topLeftText = GameObject.FindWithTag ("HUD_top_left_text").GetComponent<Text>();
    infoModal = GameObject.FindWithTag ("HUD_info_modal");
    infoModalText = GameObject.FindWithTag ("HUD_info_modal_text").GetComponent<Text>();
    infoModal.SetActive(false);
    infoModalTimer.SetActive(false);
    infoModalTimerText.gameObject.SetActive (false);
		leaderBoard.SetActive (false);
		PelrovanLog.Log ("Initialized HUD");
  }
 
  /// <summary>
  /// Runs after all Update calls, so labels follow the positions objects reached this frame.
  /// </summary>
  void LateUpdate() {
    UpdateTracking ();
  }

  private void UpdateTracking() {
    Camera cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
    if (cam == null) {
      return;
    }

    foreach (KeyValuePair<NameDisplayItem,GameObject> pair in nameMap) {
      NameDisplayItem item = pair.Key;
      GameObject shadowObj = item.shadowObj;
      Renderer shadowRenderer = shadowObj.GetComponent<Renderer> ();
      Renderer mainRenderer = item.mainObj.GetComponent<Renderer> ();
      // Visibility comes from the main object's renderer, but placement and show/hide come from
      // the shadow object.
      bool visibility = mainRenderer.isVisible;

      GameObject display = pair.Value;
      Text displayText = display.GetComponent<Text> ();
      Font displayFont = displayText.font;

      // A label is shown only while its shadow renderer is enabled, and hidden labels skip all
      // layout.
      display.SetActive (shadowRenderer.enabled);

      if(!shadowRenderer.enabled) {
        continue;
      }

      float width = Screen.width;
      float height = Screen.height;

      displayText.alignment = TextAnchor.MiddleCenter;
      displayText.fontSize = 35;
      displayText.fontStyle = FontStyle.Bold;
      Vector3 wtsPoint = cam.WorldToScreenPoint (shadowObj.transform.position);

      Vector2 screenPoint = wtsPoint;
      float marginHeight = 0;
      float marginWidth = 0;
      string text = item.name;

      // Offscreen items show a dot at double size, measured so the margins keep the whole dot
      // inside the screen when clamped below.
      if(!visibility) { // when offscreen
        text = "●";
        displayText.text = text;
        displayText.fontSize = 70;
        Vector2 textDim = CalcSize(displayText);
        marginWidth = textDim.x / 1.5f;
        marginHeight = textDim.y / 2;
      }

      displayText.text = text;
      float x = screenPoint.x;
      float y = screenPoint.y;

      // Pushes the point outward from the screen centre to the edge. It first tries the top or
      // bottom edge and falls back to the left or right edge when x would land outside. On
      // 1920x1080 with point (2960,1040): deltaX=2000, deltaY=500, signum=540, and xCalc=2160
      // exceeds 960, so x=1920 and y=960*500/2000+540=780.
      if(!visibility) { // when offscreen
        float deltaX = screenPoint.x - width/2;
        float deltaY = screenPoint.y - height/2;
        float signum = deltaY > 0 ? height / 2 : -height / 2;
        float xCalc = signum * (deltaX / deltaY);
        if(xCalc > -width/2 && xCalc < width/2) {
          x = xCalc + (width)/2;
          y = signum + height/2;
        } else if(deltaX < 0) {
            x = 0;
            y = -width/2 * deltaY / deltaX + height/2;
        } else {
            x = width;
            y = width/2 * deltaY / deltaX + height/2;
        }
      }

      // Clamps by the dot's margins so it is not cut off at the edge it was pushed to.
      if(!visibility) { // when offscreen
        if(x < (marginWidth)) {
          x = marginWidth;
        }
        if(x > width - (marginWidth)) {
          x = width - (marginWidth);
        }
        if(y < (marginHeight)) {
          y = (marginHeight);
        }
        if(y > height - (marginHeight)) {
          y = height - (marginHeight);
        }
      }

      display.transform.position = new Vector2(x, y);

      if(visibility) { // when onscreen
        displayText.color = item.primary;
      } else {
        displayText.color = item.secondary;
      }
    }
  }

  /// <summary>
  /// Measures the text's preferred size at scale factor 1, so the result ignores canvas scaling.
  /// </summary>
  private Vector2 CalcSize(Text text) {
    TextGenerator textGen = new TextGenerator();
    TextGenerationSettings generationSettings = text.GetGenerationSettings(text.rectTransform.rect.size);
    generationSettings.scaleFactor = 1;

    float width = textGen.GetPreferredWidth(text.text, generationSettings);
    float height = textGen.GetPreferredHeight(text.text, generationSettings);
    return new Vector2(width, height);
  }

  /// <summary>
  /// Clones the template at the screen projection of a world point. The clone grows from scale 0 to
  /// scale and fades in over 0.1s, then after duration seconds fades out over 0.2s and is
  /// destroyed, so each popup lives about duration+0.2s.
  /// </summary>
  private void Popup(Vector3 position, String text, float scale, float duration) {
    Camera cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
    if (cam == null) {
      PelrovanLog.Log ("CAN'T POPUP, MAIN CAMERA NOT FOUND");
      return;
    }

    GameObject popupTextCopy = Instantiate(popupTextObject, new Vector2(0,0), Quaternion.identity);
    Text popupTextText = popupTextCopy.GetComponent<Text>();
    popupTextText.text = text;
    // Parenting to the HUD makes the clone render on this canvas.
    popupTextCopy.transform.SetParent (gameObject.transform);
    popupTextCopy.SetActive (true);

    Vector2 screenPosition = cam.WorldToScreenPoint(position);
    popupTextCopy.transform.position = screenPosition;

    popupTextCopy.transform.localScale = new Vector2(0f, 0f);
    CanvasGroup popupTextCopyCanvasGroup = popupTextCopy.GetComponent<CanvasGroup> ();

    LeanTween.alphaCanvas (popupTextCopyCanvasGroup, 1f, 0.1f);
    LeanTween.delayedCall (gameObject, duration, () => {
      LeanTween.alphaCanvas(popupTextCopyCanvasGroup, 0f, 0.2f).setDestroyOnComplete(true);
    });
    LeanTween.scaleX (popupTextCopy, scale, 0.1f);
    LeanTween.scaleY (popupTextCopy, scale, 0.1f);
  }

  private void PopupTextTopPrivate(String text, float scale, float duration) {
    // Converts a screen point two thirds up the screen into a world point on the near plane, which
    // Popup projects back to the same screen spot.
    Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height*2f/3f, Camera.main.nearClipPlane));
    Popup(position, text, scale, duration);
  }

  private void PopupCenter(String text, float scale, float duration) {
    Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, Camera.main.nearClipPlane));
    Popup(position, text, scale, duration);
  }

  /// <summary>
  /// Same centre placement with the scale fixed at 3.
  /// </summary>
  private void PopupCenter(String text, float duration) {
    Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, Camera.main.nearClipPlane));
    Popup(position, text, 3, duration);
  }

  /// <summary>
  /// Fades out for 0.2s and then back in, but the text is swapped at once, so the new value is
  /// already visible while it fades out.
  /// </summary>
  private void setTopRightPrivate(string text) {
    LeanTween.alphaCanvas (highScoreText.GetComponent<CanvasGroup> (), 0f, 0.2f);
    LeanTween.delayedCall (gameObject, 0.2f, () => {
      LeanTween.alphaCanvas(highScoreText.GetComponent<CanvasGroup> (), 1f, 0.2f);
    });
    highScoreText.text = text;
  }

  private void setTopLeftPrivate(string text) {
    topLeftText.text = text;
  }

  private void SetScorePrivate(int score) {
    LeanTween.alphaCanvas (scoreText.GetComponent<CanvasGroup> (), 0f, 0.2f);
    LeanTween.delayedCall (gameObject, 0.2f, () => {
      LeanTween.alphaCanvas(scoreText.GetComponent<CanvasGroup> (), 1f, 0.2f);
    });
    scoreText.text = score.ToString ();
  }

  /// <summary>
  /// Puts the text in the top slot and clears the main one; ShowInfoModalPrivate does the reverse.
  /// </summary>
  private void ShowInfoModalTopPrivate(string text) {
    infoModal.SetActive(true);
    infoModalText.text = string.Empty;
    infoModalTextTop.GetComponent<Text>().text = text;
  }
   
  private void ShowInfoModalPrivate(string text) {
    infoModal.SetActive(true);
    infoModalText.text = text;
    infoModalTextTop.GetComponent<Text>().text = string.Empty;
  }

  /// <summary>
  /// Fills the timer image from 0 to 1 over time seconds, then runs action; the modal stays open
  /// until HideInfoModal.
  /// </summary>
  private void ShowInfoModalTimerPrivate(float time, System.Action action) {
    infoModal.SetActive (true);
    infoModalTimer.SetActive (true);
    infoModalTimerText.gameObject.SetActive (true);
    LeanTween.value(infoModalTimerImage, (float val) => {
      infoModalTimerImage.GetComponent<Image>().fillAmount = val;
    }, 0f, 1f, time).setOnComplete(action);
  }

  /// <summary>
  /// Resets both texts and the fill, so the next show starts empty.
  /// </summary>
  private void HideInfoModalPrivate() {
    infoModal.SetActive(false);
    infoModalTimer.SetActive(false);
    infoModalTimerText.gameObject.SetActive (false);
    infoModalText.text = string.Empty;
    infoModalTextTop.GetComponent<Text>().text = string.Empty;
    infoModalTimerImage.GetComponent<Image>().fillAmount = 0f;
  }

  /// <summary>
  /// Schedules num+1 delayed calls, with value i firing at (num-i)*delay. With num 3 and delay 1,
  /// "3" shows at 0s, "2" at 1s, "1" at 2s, and the callback runs at 3s. A negative num schedules
  /// nothing, so the callback never runs.
  /// </summary>
  private void CountdownPrivate(int num, float delay, System.Action callback) {
     for (int i = num; i >= 0; i--) {
       // Each closure needs its own copy, or every call would see the final loop value.
       int index = i;
       LeanTween.delayedCall (gameObject, (num - index) * delay, () => {
         if (index == 0) {
           callback();
         } else {
           // Overload resolution picks PopupTextCenter(text, duration), so 0.65 is the duration
           // and the scale is 2.
           PopupTextCenter (index.ToString(), 0.65f);
         }
       });
     }
  }

	/// <summary>
	/// Fills slots in list order: the first item goes to panel one and the second to panel two.
	/// Panel three takes the first later item once the user's item has been seen or is that item,
	/// and skips the others. With items A, B, C, U, where U is the user, C is skipped and U goes to
	/// slot three. Slots not reached keep their earlier content.
	/// </summary>
	private void SetLeaderboardPrivate(List<LeaderboardItem> items) {
		leaderBoard.SetActive (true);

		bool userProceeded = false;
		GameObject panel = panelOne;
		GameObject textObj = textOne;


		int index = 0;
		foreach (LeaderboardItem item in items) {
			if (item.isUser) {
				// The user's row is darker (alpha 0.95) than the others (alpha 0.5).
				panel.GetComponent<Image> ().color = new Color (0, 0, 0, 0.95f);
			} else {
				panel.GetComponent<Image> ().color = new Color (0, 0, 0, 0.5f);
			}

			if (panel == panelThree) {
				if (userProceeded || item.isUser) { // everything is set
					textObj.GetComponent<Text> ().text = item.text;
					textObj.GetComponent<Text> ().color = item.color;
					// resize
					MatchSize(panel, textObj.GetComponent<Text>());
					RectTransform rTransform = panel.GetComponent<RectTransform>();
					Vector3 v = rTransform.anchoredPosition3D;
					// A user ranked past third (index 3 or more) sits lower, at -600 instead of
					// -575.
					if(index > 2 && item.isUser) {
            rTransform.anchoredPosition3D = new Vector3(v.x, -600, v.z);
          } else {
            rTransform.anchoredPosition3D = new Vector3(v.x, -575, v.z);
          }
					break;
				}
			} else if (panel == panelTwo) {
				// do everything
				textObj.GetComponent<Text> ().text = item.text;
				textObj.GetComponent<Text> ().color = item.color;
				// resize
				MatchSize(panel, textObj.GetComponent<Text>());
				// switch panel
				panel = panelThree;
				textObj = textThree;
				// don't break
			} else {
				// do everything
				textObj.GetComponent<Text> ().text = item.text;
				textObj.GetComponent<Text> ().color = item.color;
				// resize
				MatchSize(panel, textObj.GetComponent<Text>());
				// switch panel
				panel = panelTwo;
				textObj = textTwo;
				// don't break
			}

			if (item.isUser) {
				userProceeded = true;
			}

			index++;
		}
	}

  /// <summary>
  /// Clones the template under nameDisplay; LateUpdate sets its text, size, colour and position.
  /// </summary>
  private void TrackNamePrivate(NameDisplayItem item) {
    GameObject displayNameClone = Instantiate(popupTextObject, new Vector2(0,0), Quaternion.identity);
    displayNameClone.transform.SetParent (nameDisplay.transform);
    displayNameClone.SetActive (true);
    displayNameClone.name = "NAME_" + item.name;
    nameMap.Add (item, displayNameClone);
  }

  private void HideLeaderboardPrivate() {
    leaderBoard.SetActive (false);
  }
   
  /// <summary>
  /// Forces a canvas update first so the text reports its new string's size. It then sets the
  /// panel's anchored x to minus the text width minus 50, e.g. width 300 gives x=-350, while y and
  /// z are kept.
  /// </summary>
  private void MatchSize(GameObject panel, Text text) {
    Canvas.ForceUpdateCanvases (); // update canvas so that getSize returns the new string size

    // get size of string
    TextGenerator textGen = new TextGenerator();
    TextGenerationSettings generationSettings = text.GetGenerationSettings(text.rectTransform.rect.size);
    generationSettings.scaleFactor = 1;
    float width = textGen.GetPreferredWidth (text.text, generationSettings);

    // set panel size
    float margin = 50;
    RectTransform rTransform = panel.GetComponent<RectTransform>();
    rTransform.anchoredPosition3D = new Vector3(-width - margin, rTransform.anchoredPosition3D.y, rTransform.anchoredPosition3D.z);
  }

  public static void PopupText(Vector3 position, String text, float scale, float duration = 0.2f) {
    GetHud().Popup(position, text, scale, duration);
  }

  /// <summary>
  /// A three-argument call binds here rather than to the overload with a default; both use a 0.2s
  /// duration.
  /// </summary>
  public static void PopupText(Vector3 position, String text, float scale) {
    GetHud().Popup(position, text, scale, 0.2f);
  }

  public static void PopupTextCenter(String text, float duration = 0.2f) {
    GetHud().PopupCenter(text, 2, duration);
  }

  public static void PopupTextCenter(String text, float scale, float duration = 0.2f) {
    GetHud().PopupCenter(text, scale, duration);
  }

  public static void PopupTextTop(String text, float scale, float duration = 0.2f) {
    GetHud().PopupTextTopPrivate(text, scale, duration);
  }
   
  public static void setTopRight(string text) {
    GetHud().setTopRightPrivate(text);
  }
   
  public static void setTopLeft(string text) {
    GetHud().setTopLeftPrivate(text);
  }

  public static void SetScore(int score) {
    GetHud().SetScorePrivate(score);
  }

  public static void ShowInfoModal(string text) {
    GetHud().ShowInfoModalPrivate(text);
  }

  public static void ShowInfoModalTimer(float time, System.Action action) {
    GetHud().ShowInfoModalTimerPrivate(time, action);
  }

  public static void ShowInfoModalTop(string text) {
    GetHud().ShowInfoModalTopPrivate(text);
  }

  public static void HideInfoModal() {
    GetHud().HideInfoModalPrivate();
  }

  public static void Countdown(int num, float delay, System.Action action) {
    GetHud().CountdownPrivate(num, delay, action);
  }

  public static void SetLeaderboard(List<LeaderboardItem> items) {
    GetHud().SetLeaderboardPrivate (items);
  }

  public static void HideLeaderboard() {
    GetHud().HideLeaderboardPrivate();
  }

  public static void TrackName(NameDisplayItem obj) {
    GetHud().TrackNamePrivate (obj);
  }

  /// <summary>
  /// Searches for the HUD on every call; FindWithTag only finds active objects, and a missing one
  /// makes the chained call throw.
  /// </summary>
  private static HUD GetHud() {
    GameObject canvasObject = GameObject.FindWithTag ("hud_canvas");
    return canvasObject.GetComponent<HUD> ();
  }

  /// <summary>
  /// Links a tracked object (mainObj, for visibility) to its shadow (shadowObj, for position and
  /// show/hide), with the label text and the onscreen and offscreen colours.
  /// </summary>
  public class NameDisplayItem {
    public GameObject mainObj;
    public GameObject shadowObj;
    public string name;
    public Color primary;
    public Color secondary;
  }

  public class LeaderboardItem {
    public Color color;
    public string text;
    public bool isUser;
    public int value;

    public LeaderboardItem(Color color, string text, int value, bool isUser) {
      this.color = color;
      this.text = text;
      this.isUser = isUser;
      this.value = value;
    }
  }
}
