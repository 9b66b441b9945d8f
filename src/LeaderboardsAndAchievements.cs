using UnityEngine;
using Reign;

/// <summary>
/// Leaderboards and achievements.
/// </summary>
public class LeaderboardsAndAchievements : MonoBehaviour 
{
	/// <value>The name of the leaderboard.</value>
	private const string leaderboardName = "High Scores";

	/// <summary>
	/// Singleton instance of LeaderboardsAndAchievements
	/// </summary> 
	private static LeaderboardsAndAchievements instance;

	/// <value>The instance of LeaderboardsAndAchievements</value>
	public static LeaderboardsAndAchievements Instance { get { return instance; } }

	/// <summary>
	/// The score descriptor.
	/// </summary>
	private ScoreDesc myScoreDesc;

	/// <value>Has the score descriptor been initialized ever.</value>
	private int hasScoreDescInitializedEver;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		//make sure the only leaderboardsAndAchievements that exists is this
		
		if (instance == null) 
		{
			// The first instance becomes the singleton and survives scene loads.
			instance = this;
		}
		else 
		{
			// Later copies destroy themselves and return before DontDestroyOnLoad.
			Destroy(gameObject);
			
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		Corgi.OnCorgiDeath += ReportScore;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		Corgi.OnCorgiDeath -= ReportScore;
	}

	/// <summary>
    /// Start this instance.
    /// </summary>
	private void Start()
	{
		//get whether this apps score descriptor has been initialized yet
		hasScoreDescInitializedEver = PlayerPrefs.GetInt("HasScoreDescInitializedEver", 0);

        // Create a single leaderboard "High Scores".
        LeaderboardDesc[] leaderboardDescs = {
            new LeaderboardDesc()
            {
                // ID and Desc use leaderboardName, the same constant passed to ReportScore and
                // ShowNativeScoresPage, so the board is always looked up by one name.
                SortOrder = LeaderboardSortOrders.LargerIsBetter,
                ScoreFormat = LeaderbaordScoreFormats.LargeNumber,
                ScoreFormat_DecimalPlaces = 0,
                ID = leaderboardName,
                Desc = leaderboardName,
                Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID",
                Android_GameCircle_ID = string.Empty
            }
        };

        // Create 6 defined achievements.
        AchievementDesc[] achievementDescs = { 
			new AchievementDesc(),
			new AchievementDesc(),
			new AchievementDesc(),
			new AchievementDesc(),
			new AchievementDesc(),
			new AchievementDesc(),
		};

		// "Achievement0" to "Achievement5" are the ids that callers pass to ReportAchievements.
		// Each id's suffix matches its array index.
		achievementDescs[0].ID = "Achievement0";
		achievementDescs[0].Name = "First Pop Hop";
		achievementDescs[0].Desc = "Take your first jump to another platform!";

		achievementDescs[1].ID = "Achievement1";
		achievementDescs[1].Name = "Ten Succesful Hops";
		achievementDescs[1].Desc = "Reach a score of 10 or more.";

		achievementDescs[2].ID = "Achievement2";
		achievementDescs[2].Name = "Twenty Victorious Hops";
		achievementDescs[2].Desc = "Reach a score of 20 or more.";

		achievementDescs[3].ID = "Achievement3";
		achievementDescs[3].Name = "Thirty Triumphant Hops";
		achievementDescs[3].Desc = "Reach a score of 30 or more.";
		
		achievementDescs[4].ID = "Achievement4";
		achievementDescs[4].Name = "So Much Pop!";
		achievementDescs[4].Desc = "Reach a score of 40 or more!";
		
		achievementDescs[5].ID = "Achievement5";
		achievementDescs[5].Name = "Reach for the Top!";
		achievementDescs[5].Desc = "Reach a score of 50 or more! Don't stop until you reach the top!";

        achievementDescs[0].PercentCompletedAtValue = 0;
        achievementDescs[1].PercentCompletedAtValue = 0;
        achievementDescs[2].PercentCompletedAtValue = 0;
        achievementDescs[3].PercentCompletedAtValue = 0;
        achievementDescs[4].PercentCompletedAtValue = 0;
        achievementDescs[5].PercentCompletedAtValue = 0;

        achievementDescs[0].IsIncremental = false;
        achievementDescs[1].IsIncremental = false;
        achievementDescs[2].IsIncremental = false;
        achievementDescs[3].IsIncremental = false;
        achievementDescs[4].IsIncremental = false;
        achievementDescs[5].IsIncremental = false;

        achievementDescs[0].Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_0";
        achievementDescs[1].Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_1";
        achievementDescs[2].Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_2";
        achievementDescs[3].Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_3";
        achievementDescs[4].Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_4";
        achievementDescs[5].Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_5";
        
        // Build an initial score descriptor.
		myScoreDesc = new ScoreDesc ();
		// The descriptor is built on every launch, even when Init is skipped below, because
		// ShowLeaderboard and ShowAchievements pass it to Init on demand.
		myScoreDesc.AchievementDescs = achievementDescs;
        myScoreDesc.LeaderboardDescs = leaderboardDescs;
        myScoreDesc.Android_ScoreAPI = ScoreAPIs.GooglePlay_OR_GameCircle;
        myScoreDesc.Android_GooglePlay_DisableUsernameRetrieval = false;
               
        // Only initialize score API at start if it has been initialized before
        if(hasScoreDescInitializedEver == 1)
        {    
            // Create the score API in order to receive achievements and the player's name.
            ScoreManager.Init(myScoreDesc, CreatedCallback);
        }
	}

	/// <summary>
	/// Reports the score.
	/// </summary>
	private void ReportScore()
	{
		// A death while not signed in reports nothing, and the score is not kept for later.
		if (ScoreManager.IsAuthenticated)
		{
			//Report score to leaderboard
			ScoreManager.ReportScore(leaderboardName, Score.Instance.ScoreValue, ReportScoreCallback);
		}
	}
	
	/// <summary>
	/// Report achievements.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="percentComplete">Percent complete.</param>
	public void ReportAchievements(string id, float percentComplete)
	{
		// An achievement reported while not signed in is dropped.
		if (ScoreManager.IsAuthenticated)
		{
			//Report achievements
			ScoreManager.ReportAchievement(id, percentComplete, ReportAchievementCallback);
		}
	}

	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	public void ShowLeaderboard()
	{
		//check if the player is authenticated already
		if (ScoreManager.IsAuthenticated)
		{
			ScoreManager.ShowNativeScoresPage(leaderboardName, ShowNativePageCallback);
		}
		else
		{
			// When not signed in, a tap runs Init, then Authenticate, then the matching callbacks,
			// which open the page.
			ScoreManager.Init(myScoreDesc, CreatedCallbackShowLeaderboard);
		}
	}
	
	/// <summary>
    /// Shows the achievements.
    /// </summary>
	public void ShowAchievements()
	{
		if (ScoreManager.IsAuthenticated)
		{
			//show native achievements page
			ScoreManager.ShowNativeAchievementsPage(ShowNativePageCallback);
		}
		else
		{
			ScoreManager.Init(myScoreDesc, CreatedCallbackShowAchievement);		
		}
	}

	/// <summary>
	/// Creation callback.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="errorMessage">Error message.</param>
	private void CreatedCallback(bool success, string errorMessage)
	{
		// Make sure that the score API was correctly created
		if(!success)
		{
			// A failed Init stops the chain here. Authentication is not attempted, and the next
			// button tap calls Init again.
			Debug.Log(errorMessage);
		}
        else
        {
            // Authenticate the player with AuthenticateCallback.
            ScoreManager.Authenticate(AuthenticateCallback);
        }
	}

	/// <summary>
	/// Creation callback show leaderboards.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="errorMessage">Error message.</param>
	private void CreatedCallbackShowLeaderboard(bool success, string errorMessage)
	{
		// Make sure that the score API was correctly created
		if(!success)
		{
			Debug.Log(errorMessage);
		}
		else
		{
			// Authenticate the player with AuthenticateCallbackShowLeaderboard.
			ScoreManager.Authenticate(AuthenticateCallbackShowLeaderboard);
		}
    }

	/// <summary>
	/// Creation callback show achievements.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="errorMessage">Error message.</param>
	private void CreatedCallbackShowAchievement(bool success, string errorMessage)
	{
		// Make sure that the score API was correctly created
		if(!success)
		{
			Debug.Log(errorMessage);
		}
		else
		{			
			// Authenticate the player with AuthenticateCallbackShowAchievement.
			ScoreManager.Authenticate(AuthenticateCallbackShowAchievement);
		}
    }

	/// <summary>
	/// Authenticate callback.
	/// </summary>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void AuthenticateCallback(bool succeeded, string errorMessage)
	{
		// errorMessage may be null on failure, so it is logged only when present.
		Debug.Log ("Authenticated: " + succeeded);
		
		// Find out whether or not authentication succeeded.
		if (!succeeded && errorMessage != null)
		{
			// Tell the user that authentication did not succeed. 
			Debug.LogError(errorMessage);
		}
    }

	/// <summary>
	/// Authenticate callback show leaderboard.
	/// </summary>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void AuthenticateCallbackShowLeaderboard(bool succeeded, string errorMessage)
	{
		Debug.Log ("Authenticated: " + succeeded);
		
		// Find out whether or not authentication succeeded.
		if (!succeeded && errorMessage != null)
		{
			// Tell the user that authentication did not succeed. 
			Debug.LogError(errorMessage);
		}
		
		// A tap that signs in always goes on to the board. Storing 1 makes later launches call Init
		// in Start.
		if (succeeded) 
		{
			// The current score is reported before the board opens. The board opens only from
			// ReportScoreCallbackShowLeaderboard.
			PlayerPrefs.SetInt("HasScoreDescInitializedEver", 1);
			
			//Report score to leaderboard
            ScoreManager.ReportScore(leaderboardName, Score.Instance.ScoreValue, ReportScoreCallbackShowLeaderboard);
		}
	}
	
	/// <summary>
	/// Authenticate callback show achievements.
	/// </summary>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void AuthenticateCallbackShowAchievement(bool succeeded, string errorMessage)
	{
		Debug.Log ("Authenticated: " + succeeded);
		
		// Find out whether or not authentication succeeded.
		if (!succeeded && errorMessage != null)
		{
			// Tell the user that authentication did not succeed. 
			Debug.LogError(errorMessage);
		}
		
		if (succeeded) 
		{
			// The same rule applies. Here the achievements page opens directly, with no score
			// report.
			PlayerPrefs.SetInt("HasScoreDescInitializedEver", 1);
			
			ScoreManager.ShowNativeAchievementsPage(ShowNativePageCallback);
		}
	}

	/// <summary>
	/// Report score callback.
	/// </summary>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void ReportScoreCallback(bool succeeded, string errorMessage)
	{
		Debug.Log("Report Score Done: " + succeeded + Score.Instance.ScoreValue);
		
		// Find out whether or not reporting a score succeeded.
		if (!succeeded)
        {
            // Tell the user that reporting the score did not succeed. 
			Debug.LogError(errorMessage);
		}
	}

	/// <summary>
	/// Report score callback show leaderboard.
	/// </summary>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void ReportScoreCallbackShowLeaderboard(bool succeeded, string errorMessage)
	{
		Debug.Log("Report Score Done: " + succeeded + Score.Instance.ScoreValue);
		
		// Find out whether or not reporting a score succeeded.
		if (!succeeded)
		{
			// Tell the user that reporting the score did not succeed. 
			Debug.LogError(errorMessage);
		}
		else
		{
			// The board opens only after a successful report. A failed report is logged and
			// nothing is shown.
			ScoreManager.ShowNativeScoresPage(leaderboardName, ShowNativePageCallback);
		}
	}


	/// <summary>
	/// Request achievements callback.
	/// </summary>
	/// <param name="achievements">Achievements.</param>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void RequestAchievementsCallback(Achievement[] achievements, bool succeeded, string errorMessage)
	{
		// Find out to see if requesting achievements succeeded.
		if (succeeded)
		{
			Debug.Log("Got Achievement count: " + achievements.Length);
		}
		else
		{
			// Log that the achievements request wasn't successful
			Debug.LogError("Request Achievements Error: " + errorMessage);
		}
	}

	/// <summary>
	/// Report achievement callback.
	/// </summary>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void ReportAchievementCallback(bool succeeded, string errorMessage)
	{
        Debug.Log("Report Achievement Done: " + succeeded); 
		
		// Find out to see if reporting the achievement succeeded.
		if (!succeeded)
		{
			// Log that the achievements report wasn't successful
			Debug.LogError(errorMessage);
		}
	}

	/// <summary>
	/// Shows the native page callback.
	/// </summary>
	/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
	/// <param name="errorMessage">Error message.</param>
	private void ShowNativePageCallback(bool succeeded, string errorMessage)
	{
		Debug.Log("Show Native Page: " + succeeded);
		
		if (!succeeded)
		{
			// Log that showing the native page wasn't successful
			Debug.LogError(errorMessage);
		}
	}
}
