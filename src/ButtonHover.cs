/*
 * Bobs an object up and down on its local Y axis. After the Hover coroutine waits Delay seconds,
 * it records the current height as the baseline and sets isHovering, and from then on Update
 * offsets the height from that baseline by a sine wave.
 */
using UnityEngine;
using System.Collections;

public class ButtonHover : MonoBehaviour
{
    public float Delay;
    public float HeightOffset;
    public float Speed;

    private float timer;

    private bool isHovering;

    private float positionY;

    // Use this for initialization
    void Start()
    {
        timer = 0f;
    }

    private void StartHovering()
    {
        StartCoroutine(Hover());
    }

    private IEnumerator Hover()
    {
        yield return new WaitForSeconds(Delay);

        positionY = transform.localPosition.y;

        isHovering = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isHovering)
        {
            timer += Time.deltaTime * Speed;

            // Wrapping keeps the phase within one period. For example, with Speed 2 a full bob
            // takes π seconds, and HeightOffset 0.1 moves the object ±0.1.
            if (timer > Mathf.PI * 2)
            {
                timer -= Mathf.PI * 2;
            }

            Vector3 newPosition = transform.localPosition;

            newPosition.y = positionY + Mathf.Sin(timer) * HeightOffset;

            transform.localPosition = newPosition;
        }
    }
}
