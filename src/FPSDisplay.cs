/*
 * Draws a smoothed frame time and frame rate in the top-left corner, in debug builds only.
 */
using UnityEngine;
using System;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;

  void Update()
  {
    // Moving average, where each frame closes 10% of the gap to the latest delta, e.g. 0.016 with
    // a 0.026 frame gives 0.017.
    deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
  }

  void OnGUI()
	{
    if (!Debug.isDebugBuild) {
      // Release
      return;
    }

    int w = Screen.width, h = Screen.height;
    GUIStyle style = new GUIStyle();

    Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
    style.fontSize = h * 2 / 100;
    style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);

    float msec = deltaTime * 1000.0f;
    float fps = 1.0f / deltaTime;
    string text = String.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    GUI.Label(rect, text, style);
  }
}
