/*
 * Loads one full-screen interstitial ad for the running platform at Start and shows it when ShowAD
 * is called. After each close it throws that ad away and loads a new one, and IsDontDestroy turns
 * on a single persistent instance.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobInterstitial : MonoBehaviour {
	public static AdmobInterstitial Instance;
	public bool IsDontDestroy;
	private InterstitialAd interstitial;

	[Header("Admob Setting")]
	public string adUnitIdIOS  = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID"; // Interstitial
	public string adUnitIdAndroid = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID"; //Interstitial
	[Header("Mediation Setting")]
	public bool isMediation = true;

	private string adUnitId = string.Empty;

	/// <summary>
	/// With IsDontDestroy set, the first copy becomes Instance and survives scene loads, while any
	/// later copy destroys itself first. Without it, Instance stays unset.
	/// </summary>
	private void Awake() {
		if (IsDontDestroy) {
			if (Instance == null) {
				Instance = this;
			} else if (Instance != this) {
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}
	}

	private void Start() {
		
		if (isMediation) {
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			adUnitId = adUnitIdIOS;
		} else {
			adUnitId = adUnitIdAndroid;
		}
		// An empty unit id leaves interstitial null, so ShowAD and OnDestroy both do nothing.
		if(!string.IsNullOrEmpty(adUnitId)){
			interstitial = new InterstitialAd(adUnitId);
			interstitial.OnAdClosed += OnAdClosed;
			
			var request = new AdRequest.Builder().Build();
			interstitial.LoadAd (request);
		}
	}

	/// <summary>
	/// A shown interstitial is not reused, so it is detached and destroyed and a new one is loaded
	/// with the same unit id.
	/// </summary>
	private void OnAdClosed(object sender, EventArgs e) {
		interstitial.OnAdClosed -= OnAdClosed;
		interstitial.Destroy ();
		interstitial = null;

		interstitial = new InterstitialAd(adUnitId);
		interstitial.OnAdClosed += OnAdClosed;

		var request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);
	} 

	private void OnDestroy() {
		if (interstitial != null) {
			interstitial.OnAdClosed -= OnAdClosed;
			interstitial.Destroy ();
			interstitial = null;
		}
	}

	public void ShowAD() {

		if ( interstitial != null ) {
			interstitial.Show ();
		}   
	}
}
