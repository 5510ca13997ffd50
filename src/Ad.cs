/*
 * Keeps one interstitial ad loaded and shows it on request, turning off the Loading_Manager's
 * black and loading screens when the ad opens, closes or cannot be shown. Awake sets the static
 * instance and LM from the same GameObject, and Start requests the first ad. Closing an ad, or
 * calling ShowInterstitial with none ready, destroys the current ad, nulls the field and requests
 * a replacement.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class Ad : MonoBehaviour
{

	private static Ad _instance;
	private string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	public static Ad I
	{
		get
		{
			// Finds the scene's Ad on first access when Awake has not yet set the instance.
			if(_instance == null)
			{
				_instance = FindObjectOfType<Ad>();
			}

			return _instance;
		}
	}

	public static InterstitialAd interstitial;

	public static Loading_Manager LM;

	void Interstitial_OnAdLoaded(object sender, EventArgs e)
	{
	}

	void Interstitial_OnAdClosed(object sender, EventArgs e)
	{
		LM.Black_Screen.SetActive(false);
		LM.Loading_Screen.SetActive(false);
		interstitial.Destroy();
		// Nulling is required because RequestInterstitial only builds a new ad when this field is
		// null.
		interstitial = null;
		RequestInterstitial();
	}

	void Interstitial_OnAdOpening(object sender, EventArgs e)
	{
		LM.Black_Screen.SetActive(false);
		LM.Loading_Screen.SetActive(false);
	}

	/// <summary>
	/// Detaches the handlers so the static ad no longer calls back into this disabled component.
	/// </summary>
	void OnDisable()
	{
		if(interstitial != null)
		{
			interstitial.OnAdOpening -= Interstitial_OnAdOpening;
			interstitial.OnAdClosed -= Interstitial_OnAdClosed;
			interstitial.OnAdLoaded -= Interstitial_OnAdLoaded;
		}
	}

	void Awake()
	{
		_instance = this;
		LM = GetComponent < Loading_Manager > ();
	}

	void Start()
	{
		RequestInterstitial();
	}

	public bool IsAdReady()
	{
		return interstitial != null && interstitial.IsLoaded();
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	public void RequestInterstitial()
	{
		// While an ad object exists this does nothing; handlers are attached before LoadAd is
		// called.
		if(interstitial == null)
		{
			interstitial = new InterstitialAd(adUnitId);
			interstitial.OnAdOpening += Interstitial_OnAdOpening;
			interstitial.OnAdClosed += Interstitial_OnAdClosed;
			interstitial.OnAdLoaded += Interstitial_OnAdLoaded;
			interstitial.LoadAd(createAdRequest());
		}
	}

	public void HideBlackScreen()
	{
		LM.Black_Screen.SetActive(false);
	}
	public void ShowInterstitial()
	{
		if(interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			LM.Black_Screen.SetActive(false);
			LM.Loading_Screen.SetActive(false);
			if(interstitial != null) interstitial.Destroy();
			interstitial = null;
			RequestInterstitial();
			HideBlackScreen();
		}
	}
}
