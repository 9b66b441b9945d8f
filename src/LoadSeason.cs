using UnityEngine;

/// <summary>
/// Load season.
/// </summary>
public class LoadSeason : MonoBehaviour 
{
	/// <value>The seasons.</value>
	public Material[] Seasons;

	/// <value>The season number.</value>
	private int seasonNumber;
	
	/// <value>Instance object</value>
	private static LoadSeason instance;
		
	/// <value>Instance variable</value>
	public static LoadSeason Instance { get { return instance; } }
	
	/// <summary>
	/// Gets the season.
	/// </summary>
	/// <returns>The season.</returns>
	public Material GetSeason()
	{
		// Seasons must hold at least four materials, since seasonNumber runs from 0 to 3.
		return Seasons[seasonNumber];
	}
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
	void Awake()
	{
		// LoadSeasonMaterial reads Instance in its own Awake, so this Awake has to run before
		// those.
		instance = this;
		
		RandomSeason();
	}
	
	/// <summary>
	/// Picks a random season
	/// </summary>
	private void RandomSeason()
	{
		seasonNumber = 1;
		
		// Values run from 0 to 7. Value 0 gives season 0. Values 1 to 4 give season 1, and 5
		// matches no branch and keeps the default 1, so season 1 has a 5 in 8 chance. Values 6 and
		// 7 give seasons 2 and 3.
		int random = Random.Range(0, 8);
		
		if (random == 0) 
		{
			seasonNumber = 0;
		}
		else if (random < 5) 
		{
			seasonNumber = 1;
		}
		else if (random == 6) 
		{
			seasonNumber = 2;
		}
		else if (random == 7) 
		{
			seasonNumber = 3;
		}
	}

	/// <summary>
	/// Increments the season.
	/// </summary>
	public void IncrementSeason()
	{
		seasonNumber++;
		
		// Wraps from 3 back to 0.
		if (seasonNumber >= 4) 
		{
			seasonNumber = 0;
		}
	}
}
