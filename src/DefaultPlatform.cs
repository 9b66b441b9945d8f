/*
 * Sometimes places a coin as a child just above the platform, then runs the shared platform
 * start-up.
 */
using UnityEngine;

/// <summary>
/// Default platform.
/// </summary>
public class DefaultPlatform : Platform 
{	
	public GameObject Coin;

	public override void Start () {
		int random = Random.Range(0, 100);
		// Three of the values 0 to 99 match, giving a 3 in 100 chance.
		if (random == 4 || random == 8 || random == 86) {
			GameObject coin = (GameObject)Instantiate(this.Coin);
			coin.transform.parent = this.transform;
			coin.transform.localPosition = new Vector3(0.0f, 0.65f, 0.0f);
			coin.transform.localEulerAngles = new Vector3(90.0f, 180.0f, 0.0f);
		}
		base.Start();
	}

}
