/*
 * Prefills a menu's name field from saved player prefs and gives static access to the name, the
 * subtitle and the canvas visibility. The static calls find the component by tag on every call, so
 * Start must already have cached the fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour {

  private Text subtitle;
  private InputField nameField;

  // Use this for initialization
  void Start () {
		PelrovanLog.Log ("Start GameMenu");

    subtitle = GameObject.FindWithTag ("GAME_MENU_subtitle").GetComponent<Text>();
    nameField = GameObject.FindWithTag ("GAME_MENU_name_field").GetComponent<InputField>();
    // Falls back to "Fishy" when no name has been saved.
    nameField.text = PlayerPrefs.GetString ("player_name", "Fishy");
  }

  // Update is called once per frame
  void Update () {
  
  }

  private string GetNamePrivate() {
    return nameField.text;
  }

  private void SetSubtitlePrivate(string text) {
    subtitle.text = text;
  }

  private void ShowMenuPrivate(bool show) {
    gameObject.GetComponent<Canvas> ().enabled = show;
  }

  public static string GetName() {
    return GetMenu().GetNamePrivate();
  }

  public static void SetSubtitle(string text) {
    GetMenu().SetSubtitlePrivate(text);
  }

  public static void ShowMenu(bool show) {
    GetMenu().ShowMenuPrivate(show);
  }

  /// <summary>
  /// Returns the GameMenu on the active object tagged "game_menu"; if none exists, the lookup
  /// yields null and the chained call throws.
  /// </summary>
  private static GameMenu GetMenu() {
    GameObject canvasObject = GameObject.FindWithTag ("game_menu");
    return canvasObject.GetComponent<GameMenu> ();
  }
}
