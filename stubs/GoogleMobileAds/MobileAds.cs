// Stands in for the mobile ads plug-in (GoogleMobileAds.Api): an ad loads at once, and Show prints
// it and closes it; a rewarded video that is shown rewards, then closes. Events are raised during
// Show (the real ones come from another thread; the game hands them to UnityThread).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs { }

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			EngineHost.Output("Ad: interstitial shown");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

		/// <summary>Starts fresh, as a new start of the program: no handlers, nothing loaded.</summary>
		public static void Reset() { Instance = new RewardBasedVideoAd(); }

		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			EngineHost.Output("Ad: rewarded video shown");
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
