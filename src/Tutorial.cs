using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first-time tutorial on the object tagged TUTORIAL_SCREEN; its done button hands control back
/// to whoever started the animation.
/// </summary>
public class Tutorial : MonoBehaviour
{
    private System.Action doneAction;

    void Start()
    {
        Button doneButton = GameObject.FindWithTag("TUTORIAL_SCREEN_done_button").GetComponent<Button>();
        doneButton.onClick.AddListener(DonePressed);
    }

    /// <summary>
    /// Fades the screen in; action runs once, on the first click of the done button.
    /// </summary>
    public void StartAnimation(System.Action action)
    {
        this.doneAction = action;
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
        LeanTween.alphaCanvas(canvasGroup, 1f, 0.5f);
    }

    void DonePressed()
    {
        System.Action action = this.doneAction;
        this.doneAction = null;
        if (action != null)
        {
            action();
        }
    }
}
