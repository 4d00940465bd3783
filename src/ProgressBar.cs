/*
 * Draws a horizontal progress bar from two LineRenderers. The back line always spans the full
 * length, centered on the object; the top line runs from the left end to the fraction set by
 * progress. UpdateProgress animates progress to a clamped target over 0.25 s, redrawing every
 * frame, and width, length and color setters restyle the lines directly.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    private float progress;
    public GameObject topLine;
    public GameObject backLine;
    public float length;
    void Start()
    {
        UpdateProgressUI();
    }

    void Update()
    {}

    public void UpdateProgress(float p)
    {
        // Tweens from the current stored progress to the target clamped to [0, 1], redrawing on
        // each tween update.
        LeanTween.value(gameObject, (float value) => {
            this.progress = value;
            UpdateProgressUI();
        }, this.progress, Mathf.Clamp(p, 0, 1), 0.25f);
        
        // The stored value is clamped to [0, 1], and so is the tween's end.
        if (p < 0)
        {
            this.progress = 0;
        }
        else if (p > 1)
        {
            this.progress = 1;
        }
        else
        {
            this.progress = p;
        }
    }

    public void SetVisible(bool visible) {
        this.topLine.SetActive(visible);
        this.backLine.SetActive(visible);
    }

    public void SetWidth(float width) {
        this.topLine.GetComponent<LineRenderer>().startWidth = width;
        this.topLine.GetComponent<LineRenderer>().endWidth = width;
        this.backLine.GetComponent<LineRenderer>().startWidth = width;
        this.backLine.GetComponent<LineRenderer>().endWidth = width;
        UpdateProgressUI();
    }

    public void SetColor(Color color) {
        this.topLine.GetComponent<LineRenderer>().startColor = color;
        this.topLine.GetComponent<LineRenderer>().endColor = color;
    }

    public void SetLength(float length) {
        this.length = length;
        UpdateProgressUI();
    }

    public float GetWidth() {
        return this.backLine.GetComponent<LineRenderer>().startWidth;
    }

    /// <summary>
    /// Recomputes both lines from length and progress. With length 4 and progress 0.25, the back
    /// line runs from x −2 to 2 and the top line from −2 to −1. At zero progress the top line is
    /// disabled, so no zero-length segment is drawn.
    /// </summary>
    void UpdateProgressUI()
    {
        Vector3 startingPoint = new Vector3(-this.length / 2, 0);
        Vector3 endPoint = new Vector3(this.length / 2, 0);
        Vector3 progressPoint = new Vector3(-this.length / 2 + this.length * this.progress, 0);
        
        this.topLine.GetComponent<LineRenderer>().enabled = this.progress > 0;
        this.backLine.GetComponent<LineRenderer>().SetPositions(new Vector3[] {startingPoint, endPoint});
        this.topLine.GetComponent<LineRenderer>().SetPositions(new Vector3[] {startingPoint, progressPoint});
    }
}
