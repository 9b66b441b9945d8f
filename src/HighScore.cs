/*
 * Updates a "Best: " label when the corgi death event fires. It compares the current score with
 * the saved "HighScore" preference and stores the score if it is higher.
 */
using UnityEngine;

public class HighScore : MonoBehaviour
{
    private TextMesh textMesh;

    void OnEnable()
    {
        Corgi.OnCorgiDeath += SetText;
    }

    void OnDisable()
    {
        Corgi.OnCorgiDeath -= SetText;
    }

    // Use this for initialization
    void Start()
    {
        textMesh = GetComponent<TextMesh>();
    }

    private void SetText()
    {
        int highScore = PlayerPrefs.GetInt("HighScore", 0);

        int score = Score.Instance.ScoreValue;

        // An equal score leaves the preference untouched; for example, stored 12 and score 15
        // saves and shows 15.
        if (score > highScore)
        {
            highScore = score;

            PlayerPrefs.SetInt("HighScore", highScore);
        }

        textMesh.text = "Best: " + highScore.ToString();
    }
}
