/*
 * Reloads the first scene in the build list, either when the object is clicked or when the
 * interstitial ad reports it has closed. The ad handler is subscribed only while the component is
 * enabled.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour
{
    void OnEnable()
    {
        AdvertisementInterstitial.OnAdClosed += RestartGameplay;
    }

    void OnDisable()
    {
        AdvertisementInterstitial.OnAdClosed -= RestartGameplay;
    }

    // Use this for initialization
    void Start()
    {

    }

    private void OnMouseUpAsButton()
    {
        if (Score.Instance.ScoreValue >= 8)
        {            
            RestartGameplay();
        }
        else
        {
            RestartGameplay();
        }
    }

    private void RestartGameplay()
    {
        Application.LoadLevel(0);
    }
}
