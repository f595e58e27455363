/*
 * Measures frame rate in repeated windows of about frequency seconds, counting frames against
 * unscaled real time, and writes the rounded figure to lbFps.
 */
using UnityEngine;
using System.Collections;

public class FPSDisplay : MonoBehaviour
{
	public int FramesPerSec { get; protected set; }
    public UILabel lbFps;

    public float frequency = 0.5f;

    void Start()
    {
        StartCoroutine(FPS());
    }
    private IEnumerator FPS()
    {
        for(;;){
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            // Real elapsed time is measured instead of trusting frequency, so 30 frames over an
            // actual 0.5 s gives 60.
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;
            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            lbFps.text = FramesPerSec.ToString () + " fps";
        }
    }
}
