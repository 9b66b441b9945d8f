/*
 * Shows one of several objects for a digit value by hiding the previously shown one and showing
 * Digits[digit].
 */
using UnityEngine;

public class Digit : MonoBehaviour
{
    public GameObject[] Digits;

    private int currentDigit;

    public void EnableDigit(int digit)
    {
        // currentDigit starts at 0, so a first call with 0 changes nothing; digit must be a valid
        // index into Digits.
        if (currentDigit != digit)
        {
            Digits[currentDigit].SetActive(false);

            Digits[digit].SetActive(true);

            currentDigit = digit;
        }
    }
}
