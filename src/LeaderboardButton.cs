using UnityEngine;

/// <summary>
/// Leaderboard button.
/// </summary>
public class LeaderboardButton : MonoBehaviour 
{	
	/// <summary>
	/// Raises the mouse up as button event.
	/// </summary>
	private void OnMouseUpAsButton()
	{
		// OnMouseUpAsButton needs a collider on this object. Instance stays null until a
		// LeaderboardsAndAchievements has woken.
		LeaderboardsAndAchievements.Instance.ShowLeaderboard();
	}
}
