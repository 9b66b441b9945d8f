/*
 * Tints a renderer's material between white and a grey night colour. Start picks the first colour
 * from the local clock hour and launches a loop that dims after 45 s and brightens 15 s later.
 * Each fade runs as its own coroutine, stepping on fixed updates.
 */
using UnityEngine;
using System.Collections;

public class SkyChange : MonoBehaviour
{
    private const float changeRate = 0.25f;

    private Renderer myRenderer;

    private Color backgroundColor;
    private Color nightColor;

    // Use this for initialization
    void Start()
    {
        myRenderer = GetComponent<Renderer>();

        nightColor = new Color(0.7f, 0.7f, 0.7f);

        int hour = System.DateTime.Now.Hour;

        // Hours 5 through 20 start bright; every other hour starts at night grey.
        if (hour > 4 && hour < 21)
        {
            backgroundColor = Color.white;
        }
        else
        {
            backgroundColor = nightColor;
        }

        myRenderer.material.color = backgroundColor;

        StartCoroutine(DayNightCycle());
    }

    private IEnumerator DayNightCycle()
    {
        while (true)
        {
            // Each fade moves every channel by 0.3 at 0.25 per second, about 1.2 s, so one fade
            // finishes long before the other begins 15 s later.
            yield return new WaitForSeconds(45f);

            StartCoroutine(TurnDark());

            yield return new WaitForSeconds(15f);

            StartCoroutine(TurnBright());
        }
    }

    private IEnumerator TurnDark()
    {
        // If the colour is already at night grey, the loop is skipped and the colour is simply set
        // again.
        while (backgroundColor.r > 0.7f)
        {
            myRenderer.material.color = backgroundColor;

            backgroundColor.r -= Time.fixedDeltaTime * changeRate;
            backgroundColor.g -= Time.fixedDeltaTime * changeRate;
            backgroundColor.b -= Time.fixedDeltaTime * changeRate;

            yield return new WaitForFixedUpdate();
        }

        // Setting the exact colour drops the small float overshoot left by the last step.
        backgroundColor = nightColor;
        myRenderer.material.color = backgroundColor;
    }

    private IEnumerator TurnBright()
    {
        while (backgroundColor.r < 1f)
        {
            myRenderer.material.color = backgroundColor;

            backgroundColor.r += Time.fixedDeltaTime * changeRate;
            backgroundColor.g += Time.fixedDeltaTime * changeRate;
            backgroundColor.b += Time.fixedDeltaTime * changeRate;

            yield return new WaitForFixedUpdate();
        }

        backgroundColor = Color.white;
        myRenderer.material.color = backgroundColor;
    }
}
