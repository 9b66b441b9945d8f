/*
 * Asks once for a review after a character purchase. When PlayBuyButton raises OnBuyCharacter, a
 * coroutine waits 0.4 s and checks the HasAskedForReview preference. If it is unset, the coroutine
 * pauses the game and asks whether the player is enjoying it. Yes leads to a rating prompt and no
 * leads to a feedback prompt. Answering either second prompt sets the preference and resumes time,
 * and OK there opens the store page or a feedback email.
 */
using UnityEngine;
using System.Collections;
using Reign;

public class AskForReview : MonoBehaviour {

    /// <summary>
    /// The subscription follows the enable state, so a disabled or destroyed instance gets no
    /// purchase events.
    /// </summary>
    private void OnEnable() {
        PlayBuyButton.OnBuyCharacter += PromptReview;
    }

    private void OnDisable() {
        PlayBuyButton.OnBuyCharacter -= PromptReview;
    }

    private void PromptReview() {
        StartCoroutine(PromptForEnjoyment());
    }

    private IEnumerator PromptForEnjoyment() {
        // WaitForSeconds counts scaled time, so this delay stalls while timeScale is already 0.
        yield return new WaitForSeconds(0.4f);
        int hasAskedForReview = PlayerPrefs.GetInt("HasAskedForReview", 0);
        if (hasAskedForReview == 0) {
            // Freezes gameplay behind the dialog; only RatingCallback and FeedbackCallback set it
            // back to 1.
            Time.timeScale = 0f;
            MessageBoxOptions options = new MessageBoxOptions();
            options.OkButtonName = "Yes!";
            options.CancelButtonText = "Not really";
            MessageBoxManager.Show("Hi!", "Enjoying Corgi Pop?", MessageBoxTypes.YESNO, options, PromptForEnjoymentCallback);
        }
    }

    private void PromptForEnjoymentCallback(MessageBoxResult result) {
        if (result == MessageBoxResult.OK) {
            MessageBoxOptions options = new MessageBoxOptions();
            options.OkButtonName = "Ok, sure";
            options.CancelButtonText = "No, thanks";
            MessageBoxManager.Show("Thank you!", "How about rating the app? It really helps.", MessageBoxTypes.YESNO, options, RatingCallback);
        }
        if (result == MessageBoxResult.CANCEL) {
            MessageBoxOptions options = new MessageBoxOptions();
            options.OkButtonName = "Ok, sure";
            options.CancelButtonText = "No, thanks";
            MessageBoxManager.Show("Oh Darn", "Would you mind giving feedback on how to improve Corgi Pop? It really helps.", MessageBoxTypes.YESNO, options, FeedbackCallback);
        }
    }

    private void RatingCallback(MessageBoxResult result) {
        // The flag is written whatever the answer, so declining here still stops later prompts.
        PlayerPrefs.SetInt("HasAskedForReview", 1);
        Time.timeScale = 1f;
        if (result == MessageBoxResult.OK) {
            ReviewClicked();
        }
    }

    private void FeedbackCallback(MessageBoxResult result) {
        PlayerPrefs.SetInt("HasAskedForReview", 1);
        Time.timeScale = 1f;
        if (result == MessageBoxResult.OK) {
            Reign.EmailManager.Send("feedback@studio.example", "Corgi Pop Feedback", "");
        }
    }

    private void ReviewClicked() {
        // Only the editor URL and the Android Google Play entries are filled; the other platform
        // IDs are left empty.
        MarketingDesc mdesc = new MarketingDesc();
        mdesc.Editor_URL = "https://studio.example/games";

        mdesc.Win8_PackageFamilyName = "";
        mdesc.WP8_AppID = "";
        mdesc.iOS_AppID = "";
        mdesc.BB10_AppID = "";
        mdesc.Android_MarketingStore = MarketingStores.GOOGLE;
        mdesc.Android_GooglePlay_BundleID = "com.example.CorgiPop";
        mdesc.Android_Amazon_BundleID = "com.example.CorgiPop";
        mdesc.Android_Samsung_BundleID = "com.example.CorgiPop";
        MarketingManager.OpenStoreForReview(mdesc);
    }
}
