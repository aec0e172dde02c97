/*
 * Wraps the Heyzap SDK so the rest of the game can show rewarded and interstitial ads through one
 * object. Awake keeps the first instance across scene loads and destroys any later copy. Start
 * starts the SDK, installs a rewarded display listener with no callbacks, and begins the first
 * fetch. The loading flag stops overlapping fetches, and every rewarded listener clears it when a
 * fetch reports "available" or "fetch_failed", retrying one second after a failure. Each show call
 * first installs a listener bound to the caller's callbacks, then shows the ad, or runs the
 * failure callback at once when none is available.
 */
using UnityEngine;
using Heyzap;
using UnityEngine.Events;

public class AdManager : MonoBehaviour {

	/// <summary>
	/// Global access point, set by Awake and cleared on application quit.
	/// </summary>
	public static AdManager instance;

	/// <summary>
	/// Key of the cooldown timer that a fully watched rewarded ad starts through TimerCounter.
	/// </summary>
	public const string TimerKey_RewardedAdCool = "rewardedAdCool";

	/// <summary>
	/// True from the start of a fetch until the listener reports "available" or "fetch_failed".
	/// </summary>
	bool loading = false;

	void Awake(){
		if(instance == null){
			instance = this;
			// The first instance survives scene changes, and any AdManager in a later scene
			// destroys its own GameObject.
			DontDestroyOnLoad(this);
		}else if(instance != this){
			Destroy (gameObject);
		}
	}

	void Start(){
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

		// A rewarded listener must exist before the first fetch so the fetch result can clear the
		// loading flag.
		setRewardedCallbacks (null, null);

		loadRewardedAd ();
	}

	public bool isRewardedAdReady(){
		Debug.Log ("HZIncentivizedAd.IsAvailable : " + HZIncentivizedAd.IsAvailable());
		return HZIncentivizedAd.IsAvailable();
	}

	public void loadRewardedAd(){
		// A second call while a fetch is pending does nothing, so fetches never overlap.
		if(loading)
			return;

		Debug.Log ("* * * * * * * * *   rewarded ad fetch start ~ ~ ~ ~ ~ ~ ~ ~ ~");
		HZIncentivizedAd.Fetch();
		loading = true;
	}

    public void showRewardedAd(UnityAction onComplete,  UnityAction onNotComplete)
    {
        // The listener is installed before Show so the result of this viewing reaches this
        // caller's callbacks.
        setRewardedCallbacks(onComplete, onNotComplete);
        if (this.isRewardedAdReady() == true) {
            HZIncentivizedAd.Show();
        } else {
            // When no ad is ready, the failure callback runs at once and no new fetch is started
            // here.
            if (onNotComplete != null)
                onNotComplete.Invoke();
        }
    }

    public void setRewardedCallbacks(UnityAction onComplete, UnityAction onNotComplete)
    {
        // Each call builds a new listener that captures these callbacks, and either callback may
        // be null.
        HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            //Called when the ad is completely watched.
            if (adState.Equals("incentivized_result_complete"))
            {
				// The cooldown starts before onComplete, so code in that callback already sees the
				// timer running.
				TimerCounter.startDownTimer(TimerKey_RewardedAdCool, 180);
				if (onComplete != null)
                    onComplete.Invoke();
            }

            if (adState.Equals("incentivized_result_incomplete"))
            {
                if (onNotComplete != null)
                    onNotComplete.Invoke();
            }

           if (adState.Equals("show"))
           {
           }

            if (adState.Equals("hide"))
           {
           }

            if (adState.Equals("failed"))
           {
           }

            if (adState.Equals("available"))
            {
				Debug.Log ("* * * * * * * * *   rewarded ad fetch done # # # # # # #");
				// The fetch handling sits in the same listener as the callbacks, so the loading
				// flag keeps working whatever callbacks are bound.
				loading = false;
            }
            if (adState.Equals("fetch_failed"))
            {
				Debug.Log ("* * * * * * * * *   rewarded ad fetch fail ! ! ! ! ! ! ! !");
				loading = false;
				// The flag is cleared first so the guard in loadRewardedAd lets this retry
				// through, and the retry runs by name one second later.
				Invoke ("loadRewardedAd", 1);
            }
            if (adState.Equals("audio_starting"))
            {
            }
            if (adState.Equals("audio_finished"))
            {
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }

    public void showInterstitialAd(UnityAction onDone,  UnityAction onFail)
    {
        setInterstitialCallbacks(onDone, onFail);
        if (HZInterstitialAd.IsAvailable()) {
            HZInterstitialAd.Show();
        } else {
            if (onFail != null)
                onFail.Invoke();
        }
    }

    public void setInterstitialCallbacks( UnityAction onDone, UnityAction onFail)
    {
        // Success is tied to "hide", which fires when the ad closes, and failure is tied to
        // "failed".
        HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if (adState.Equals("show")) {
            }

            if (adState.Equals("hide")) {
                if (onDone != null)
                    onDone.Invoke();
            }

            if (adState.Equals("failed")) {
                if (onFail != null)
                   onFail.Invoke();
            }

            if (adState.Equals("available")) {
            }

            if (adState.Equals("fetch_failed")) {
            }

            if (adState.Equals("audio_starting")) {
            }

            if (adState.Equals("audio_finished")) {
            }
        };
        HZInterstitialAd.SetDisplayListener(listener);
    }

    public void openTestSuit()
    {
        HeyzapAds.ShowMediationTestSuite();
    }

    void OnApplicationQuit() {
        // Clears the static reference so it does not point at a destroyed object after quitting.
        instance = null;
    }
}
