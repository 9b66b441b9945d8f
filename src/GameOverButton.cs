/*
 * Gives a click a short squash. ButtonPress restores the scale recorded in Start, then a coroutine
 * shrinks X and Y along a half sine and returns them to the recorded values.
 */
using UnityEngine;
using System.Collections;

public class GameOverButton : MonoBehaviour
{
    private Vector3 defaultScale;

    // Use this for initialization
    void Start()
    {
        defaultScale = transform.localScale;
    }

    void OnMouseUpAsButton()
    {
        ButtonPress();
    }

    public void ButtonPress()
    {
        transform.localScale = defaultScale;

        StartCoroutine(ButtonPressRoutine());
    }

    private IEnumerator ButtonPressRoutine()
    {
        float timer = 0f;

        Vector3 scale = transform.localScale;

        // timer grows by 16 per second, so the loop lasts about π/16 ≈ 0.2 s. At timer π/2 both
        // axes are 0.2 below their defaults, and Z never changes.
        while (timer < Mathf.PI)
        {
            yield return null;

            timer += Time.deltaTime * 16f;

            scale.x = defaultScale.x - Mathf.Sin(timer) * 0.2f;
            scale.y = defaultScale.y - Mathf.Sin(timer) * 0.2f;

            transform.localScale = scale;
        }

        scale.x = defaultScale.x;
        scale.y = defaultScale.y;

        transform.localScale = scale;
    }
}
