using System.Collections.Generic;
using Reign;
using UnityEngine;
using Xunit;

/// <summary>
/// What scene 1, character select, offers, reached through the characters button.
/// </summary>
public class CharacterSelectTests
{
    private static TextMesh Text(string name) { return Play.Find(name).GetComponent<TextMesh>(); }

    private static void OpenCharacterSelect(string pref, int value)
    {
        Play.Reset();
        // The value is set after Play.Reset and before Commands.Start, so it is already stored
        // when the scenes first run; the one-second wait after the click lets the requested scene
        // load and settle before anything is read.
        PlayerPrefs.SetInt(pref, value);
        Commands.Start();
        Commands.Run("click Characters");
        Commands.Run("wait 1");
    }

    [Fact]
    public void DragScrollsWrapsAndMovesTheSelectedItemIntoTheSelector()
    {
        OpenCharacterSelect("Pug", 1);
        Transform selector = Play.Find("Selector").transform;
        Transform pug = Play.Find("Pug").transform;

        Assert.Equal("Pug", Text("Name").text);
        // Pug, seeded to 1, is expected in white; Poodle, which is never seeded, is expected in
        // gray.
        Assert.Equal(Color.white, Play.Find("Name").GetComponent<Renderer>().material.color);
        Assert.Equal("chases", Text("Center").text);
        // While selected, the item is expected under Selector, at its position, and scaled to at
        // least 1.5; once another item is selected, it is back under its own Pug Item at scale 1
        // or less.
        Assert.Same(selector, pug.parent);
        Play.Near(selector.position, pug.position);
        Assert.True(pug.localScale.x >= 1.5f);
        Commands.Run("drag 250");
        Commands.Run("wait 1");
        Assert.Equal("Poodle", Text("Name").text);
        Assert.Equal(Color.gray, Play.Find("Name").GetComponent<Renderer>().material.color);
        Assert.Same(Play.Find("Pug Item").transform, pug.parent);
        Play.Near(pug.parent.position, pug.position);
        Assert.True(pug.localScale.x <= 1f);
        // A drag of 250 selected the next item and this 300 reaches the in-app item, whose Center
        // text names the purchase while Name stays empty.
        Commands.Run("drag 300");
        Commands.Run("wait 1");
        Assert.Equal("In-App Purchase:\nGolden Corgi", Text("Center").text);
        Assert.Equal("", Text("Name").text);
        List<GameObject> items = Host.Objects.FindAll(go => go.tag == "Character" || go.tag == "InAppPurchase");
        Assert.All(items, item => Assert.InRange(item.transform.position.x, -0.001f, 30.001f));
        // Every item's x must lie in 0 to 30. Rounding and taking it modulo 30 folds 30 back onto
        // 0, so the five items are expected 6 apart, for example 0, 6, 12, 18, 24, whatever the
        // scroll left.
        List<int> places = items.ConvertAll(item => Mathf.RoundToInt(item.transform.position.x) % 30);
        places.Sort();
        Assert.Equal(new[] { 0, 6, 12, 18, 24 }, places);
    }

    [Fact]
    public void CoinsBuyALockedCharacterOnlyWhenEnoughAndPlayLoadsTheGame()
    {
        OpenCharacterSelect("Coins", 30);
        PlayerPrefs.SetInt("HasAskedForReview", 1);
        TextMesh label = Text("PlayBuy");

        // With 30 coins, the first item is priced 25. Buying it leaves 5 and turns the label to
        // Play. The next item costs 50, so clicking it changes neither the coins nor its pref.
        Assert.Equal("25", label.text);
        Commands.Run("click PlayBuy");
        Assert.Equal("Play", label.text);
        Assert.Equal(5, PlayerPrefs.GetInt("Coins", 0));
        Commands.Run("drag 300");
        Commands.Run("wait 1");
        Commands.Run("click PlayBuy");
        Assert.Equal("50", label.text);
        Assert.Equal(5, PlayerPrefs.GetInt("Coins", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("Poodle", 0));
        Commands.Run("drag -300");
        Commands.Run("wait 1");
        Commands.Run("click PlayBuy");
        // Play on the bought item loads scene 0, and reopening still shows Play, so the purchase
        // outlasts the scene change.
        Assert.Equal(0, Host.LoadedScene);
        Commands.Run("click Characters");
        Commands.Run("wait 1");
        Assert.Equal("Play", Text("PlayBuy").text);
    }

    [Fact]
    public void InAppPurchaseIsGrantedOnlyOnAPaidAnswer()
    {
        OpenCharacterSelect("HasAskedForReview", 1);
        Commands.Run("drag 300");
        Commands.Run("drag 300");
        Commands.Run("wait 1");

        Assert.Equal("Buy", Text("PlayBuy").text);
        // The first click is answered unpaid and grants nothing; the static TestAnswersPaid switch
        // then makes the same click store the purchase.
        Assert.Contains("[in-app store] Golden Corgi: not paid", Play.Output(() => Commands.Run("click PlayBuy")));
        Assert.Equal(0, PlayerPrefs.GetInt("Golden Corgi", 0));
        InAppPurchaseManager.TestAnswersPaid = true;
        Commands.Run("click PlayBuy");
        Assert.Equal(1, PlayerPrefs.GetInt("Golden Corgi", 0));
    }

    [Fact]
    public void ReviewPromptAfterABuyLeadsToRatingOrFeedbackAndNeverShowsAgain()
    {
        OpenCharacterSelect("Coins", 100);
        // The prompt is not printed during the buy itself but within the following half second,
        // and the game is paused at timeScale 0 until it is answered.
        Assert.DoesNotContain("[message box]", Play.Output(() => Commands.Run("click PlayBuy")));
        string prompt = Play.Output(() => Commands.Run("wait 0.5"));
        Assert.Contains("[message box] Hi! Enjoying", prompt);
        Assert.Contains("? [Yes! | Not really]", prompt);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("How about rating the app?", Play.Output(() => Commands.Run("answer ok")));
        Assert.Contains("[store] review page of com.example.", Play.Output(() => Commands.Run("answer ok")));
        Assert.Equal(1f, Time.timeScale);
        Commands.Run("drag 300");
        Assert.DoesNotContain("[message box]", Play.Output(() => { Commands.Run("click PlayBuy"); Commands.Run("wait 1"); }));
        Assert.Equal("Play", Text("PlayBuy").text);

        // Reopening with 100 coins brings the prompt back; this time answering no leads to the
        // feedback mail, stores HasAskedForReview and unpauses.
        OpenCharacterSelect("Coins", 100);
        Commands.Run("click PlayBuy");
        Commands.Run("wait 0.5");
        Assert.Contains("Oh Darn", Play.Output(() => Commands.Run("answer cancel")));
        Assert.Contains("[mail] to feedback@studio.example", Play.Output(() => Commands.Run("answer ok")));
        Assert.Equal(1, PlayerPrefs.GetInt("HasAskedForReview", 0));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void BackButtonLoadsTheGame()
    {
        OpenCharacterSelect("Coins", 0);
        Commands.Run("click Back");

        // Back must load scene 0 with a corgi in it.
        Assert.Equal(0, Host.LoadedScene);
        Assert.NotNull(Play.Corgi);
    }
}
