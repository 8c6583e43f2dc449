/*
 * Spawns clouds and wind effects repeatedly in the background. Each Create call instantiates one
 * prefab and hands it this transform and a height limit. It then starts a coroutine that waits a
 * random delay and calls the same Create method again, so each effect forms a self-repeating
 * chain. Setup stops the stored coroutine of each chain before optionally starting new chains.
 */
using System.Collections;
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
	public GameObject[] windPrefabs;
	public GameObject cloudPrefab;

	private const float maxYPos = 2.7f;
	private const float cloudsMinTime = 12f;
	private const float cloudsMaxTime = 48f;
	private const float windsMinTime = 3f;
	private const float windsMaxTime = 21f;
	private Coroutine cloudsCoroutine;
	private Coroutine windsCoroutine;

	public void Setup(bool hasClouds, bool hasWinds, Color color)
	{
		if (cloudsCoroutine != null)
		{
			StopCoroutine(cloudsCoroutine);
		}
		if (windsCoroutine != null)
		{
			StopCoroutine(windsCoroutine);
		}
		if (hasClouds)
		{
			// Passes the class constant 2.7 as the height limit; inside these methods, the
			// parameter of the same name shadows the constant.
			ManageClouds(maxYPos);
		}
		if (hasWinds)
		{
			ManageWinds(maxYPos, color);
		}
	}

	public void ManageClouds(float maxYPos)
	{
		CreateCloud(maxYPos);
	}

	private void CreateCloud(float maxYPos)
	{
		GameObject prefab = Instantiate(cloudPrefab);
		prefab.GetComponent<CloudPathManager>().Show(transform, maxYPos);
		// The float overload of Random.Range includes both ends, so the next cloud arrives 12 to
		// 48 seconds later; winds use 3 to 21 seconds.
		float timeToNext = Random.Range(cloudsMinTime, cloudsMaxTime);
		cloudsCoroutine = StartCoroutine(StartNextCloud(timeToNext, maxYPos));
	}

	private IEnumerator StartNextCloud(float timeToNext, float maxYPos)
	{
		yield return new WaitForSeconds(timeToNext);
		CreateCloud(maxYPos);
	}

	public void ManageWinds(float maxYPos, Color color)
	{
		CreateWind(maxYPos, color);
	}

	private void CreateWind(float maxYPos, Color color)
	{
		// The int overload of Random.Range excludes its upper bound, so any wind prefab can be
		// chosen and the index always stays inside the array.
		GameObject prefab = Instantiate(windPrefabs[Random.Range(0, windPrefabs.Length)]);
		prefab.GetComponent<WindPathManager>().Show(transform, maxYPos, color);
		float timeToNext = Random.Range(windsMinTime, windsMaxTime);
		windsCoroutine = StartCoroutine(StartNextWind(timeToNext, maxYPos, color));
	}

	private IEnumerator StartNextWind(float timeToNext, float maxYPos, Color color)
	{
		yield return new WaitForSeconds(timeToNext);
		CreateWind(maxYPos, color);
	}
}
