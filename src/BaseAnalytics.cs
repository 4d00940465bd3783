/*
 * Sends gameplay milestones as named events through a Tenjin instance and reconnects each time the
 * app resumes. Each public handler sends an event named after itself, and OnGameEnded also passes
 * its data string. Start must run before any handler, because instance is only assigned there or
 * on resume.
 */
using UnityEngine;

public class BaseAnalytics : MonoBehaviour {

  private BaseTenjin instance;

  private string API_KEY = "YOUR_TENJIN_API_KEY";

  // Use this for initialization
  void Start () {

    PelrovanLog.Log("-------- Instantiating analytics --------");

    instance = Tenjin.getInstance (API_KEY);

    //action connects and sends install event to Tenjin
    instance.Connect ();

    PelrovanLog.Log("-------- Analytics connect completed --------");
  }

  // Update is called once per frame
  void Update () {
  }

  public void OnStartButton() {
    instance.SendEvent ("OnStartButton");
  }

  public void OnGameStarted() {
    instance.SendEvent ("OnGameStarted");
  }

  public void OnInterstitialShown() {
    instance.SendEvent ("OnInterstitialShown");
  }

  public void OnInterstitialFailed() {
    instance.SendEvent ("OnInterstitialFailed");
  }

  public void OnInterstitialFinished() {
    instance.SendEvent ("OnInterstitialFinished");
  }

  public void OnGameEnded(string data) {
    instance.SendEvent ("OnGameEnded", data);
  }

  public void OnTutorialShown() {
    instance.SendEvent ("OnTutorialShown");
  }

  public void OnNewHighScore() {
    instance.SendEvent ("OnNewHighScore");
  }

  /// <summary>
  /// Unity passes false when the app comes back from the background, so only a resume fetches the
  /// instance again and connects; going into pause sends nothing.
  /// </summary>
  void OnApplicationPause(bool pauseStatus) {
    if (!pauseStatus) {
      instance = Tenjin.getInstance (API_KEY);
      instance.Connect ();
    }
  }

}
