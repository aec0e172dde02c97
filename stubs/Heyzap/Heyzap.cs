// Stand-in for the Heyzap ads SDK: a fetched ad becomes available on the next frame and, shown, completes; the next one is fetched after it.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public static void Start(string publisherId, int options) { HZInterstitialAd.available = true; }
		public static void ShowMediationTestSuite() { Debug.Log("Heyzap mediation test suite"); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;
		static bool available;

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
		public static bool IsAvailable() { return available; }
		public static void Fetch()
		{
			Engine.After(0f, () => { available = true; listener?.Invoke("available", ""); });
		}
		/// <summary>
		/// All three callbacks fire within this call, while the real Heyzap SDK raises them as the
		/// ad plays and is closed.
		/// </summary>
		public static void Show()
		{
			if (!available) return;
			available = false;
			listener?.Invoke("show", "");
			listener?.Invoke("incentivized_result_complete", "");
			listener?.Invoke("hide", "");
			Fetch();
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;
		internal static bool available;

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
		public static bool IsAvailable() { return available; }
		public static void Show()
		{
			listener?.Invoke("show", "");
			listener?.Invoke("hide", "");
		}
	}
}
