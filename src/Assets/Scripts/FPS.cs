/*
 * Shows a frame-rate readout: the Start coroutine periodically rewrites the shared label and OnGUI
 * draws it each GUI pass.
 */
using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour
{
    private float count;

    private string label = string.Empty;

    IEnumerator Start()
    {
        GUI.depth = 2;
        while (true)
        {
            // Any time scale other than exactly 1 shows Pause.
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(0.05f);
                // Estimate from one frame: deltaTime 0.02 s gives 50.
                count = 1 / Time.deltaTime;
                label = "FPS :" + Mathf.Round(count);
            }
            else
            {
                label = "Pause";
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(5, 75, 100, 25), label);
    }
}
