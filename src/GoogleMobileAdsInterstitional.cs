using UnityEngine;


using GoogleMobileAds.Api;
using System;

public class GoogleMobileAdsInterstitional : MonoBehaviour
{
	private BannerView bannerView;

    private InterstitialAd interstitial;
	static GoogleMobileAdsInterstitional instance;
	Gender genderTarget = Gender.Unknown;

	private string testDevice = "YOUR_TEST_DEVICE_ID";

	private string debugString = "debug";

	public static GoogleMobileAdsInterstitional Instance
	{
	    get {
			// Unity's null check is also true once the component has been destroyed.
			if(instance == null)
			{
				GameObject GO = new GameObject("RenleDorInterstitionalSingletone");
				instance = GO.AddComponent<GoogleMobileAdsInterstitional>();
			}
			return instance;
		}
	}

	public void RequestAdd(bool _isManBool)
	{
		// A bool maps only to Male or Female, so this overload never passes Gender.Unknown.
		Gender genderTarget = Gender.Unknown;
		if(_isManBool == true)
		{
			genderTarget = Gender.Male;
		}
		else if(_isManBool == false)
		{
			genderTarget = Gender.Female;
		}
		RequestAdd(genderTarget);
	}

	/// <summary>
	/// Requests the add.
	/// </summary>
	public void RequestAdd(Gender _genderTarget)
	{
		// Store the target before loading, because createAdRequest reads this field when it builds
		// the request.
		genderTarget = _genderTarget;
		string adUnitId = "YOUR_AD_UNIT_ID";
		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);

		// Called when an ad request has successfully loaded.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when the interstitial is opened.
		interstitial.AdOpened += HandleInterstitialOpened;
		// Called when the interstitial is closing.
		interstitial.AdClosing += HandleInterstitialClosing;
		// Called when the interstitial is closed.
		interstitial.AdClosed += HandleInterstitialClosed;
		// Called when the interstitial was closed and the user leaves the application.
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

		// Load the interstitial.
		interstitial.LoadAd(createAdRequest());
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().AddTestDevice(testDevice).SetGender(genderTarget).Build();
	}

	private void ShowInterstitial()
	{
		// If the ad has not loaded, nothing is shown and the component is kept.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
	}

	private void DestroyAdd()
	{
		interstitial.Destroy();
		// Removes the GameObject that Instance created for this component. Unity then treats
		// instance as null, so the next Instance call creates a new object.
		Destroy(gameObject);
	}

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		// The ad is shown as soon as it loads, with no wait for a game event.
		ShowInterstitial();
		debugString = "HandleInterstitialLoaded";
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		DestroyAdd();
		debugString = "HandleInterstitialFailedToLoad";
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		debugString = "HandleInterstitialOpened";
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		debugString = "HandleInterstitialClosing";
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		DestroyAdd();
		debugString = "HandleInterstitialClosed";
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		DestroyAdd();
		debugString = "HandleInterstitialLeftApplication";
	}
}
