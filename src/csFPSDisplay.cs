/*
 * Shows a frame rate in a UI Text. A coroutine started in Start loops forever, counting frames
 * over each wait of frequency seconds and writing the rounded rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class csFPSDisplay : MonoBehaviour 
{
	public Text mText;

    public float frequency = 0.5f;

    private void Start()
    {
        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        for (; ; )
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            int fps = Mathf.RoundToInt(frameCount / timeSpan);
            mText.text = fps.ToString() + " fps";
        }
    }
}
