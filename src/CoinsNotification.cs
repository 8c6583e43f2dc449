using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A "+coins" notice whose coins fly to the coins counter; it calls back when the first coin
/// lands (where the caller pays the coins) and then removes itself.
/// </summary>
public class CoinsNotification : MonoBehaviour
{
	public Text coinsLabel;

	public CoinsExplodeManager coinsExplode;

	/// <summary>
	/// Long enough for every coin to land: CoinParticle starts within 1 s and flies for 0.4 s.
	/// </summary>
	public float timeToDestroy = 2.5f;

	/// <summary>
	/// Flies one coin particle a coin, up to the particles there are. done may be null.
	/// </summary>
	public void Setup(int coins, Vector3 target, UnityAction done)
	{
		coinsLabel.text = "+" + coins;

		var numParticles = Mathf.Min(coins, coinsExplode.particles.Length);

		// With nothing to fly, the explode would never call back, so the caller is paid at once.
		if (numParticles > 0)
			coinsExplode.StartExplode(target, numParticles, done);
		else if (done != null)
			done();

		Destroy(gameObject, timeToDestroy);
	}
}
