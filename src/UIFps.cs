using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows average frames per second over updateInterval seconds and caps the frame rate at 30.
/// </summary>
public class UIFps : MonoBehaviour
{
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    Text UI_fps;
    float fps;
    public float updateInterval = 0.5f;

    void Awake()
    {
        UI_fps = GetComponent<Text>();
        Application.targetFrameRate = 30;
    }
    void Start()
    {
        timeleft = updateInterval;
    }
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds the instant rate scaled by timeScale, so while paused the readout drops toward
        // zero.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // Average of per-frame rates, e.g. 15 frames each at 30 give 450 / 15 = 30.
            fps = (accum / frames);
            UI_fps.text = string.Format("FPS : {0:F1}", fps);
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
