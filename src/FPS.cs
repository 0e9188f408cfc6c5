/*
 * Draws a frame rate counter at the top centre of the screen with immediate-mode GUI, using text
 * sized to 4 percent of the screen height.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperCenter;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = Color.white;
        // An average since startup, not the current rate: 3000 frames in 60 seconds shows 50 fps.
        float fps = Time.frameCount / Time.time;
        string text = string.Format("{0:0} fps", fps);
        GUI.Label(rect, text, style);
    }
}
