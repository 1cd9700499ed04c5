/*
 * Shows rewarded video ads through the shared RewardBasedVideoAd object and tells the caller
 * whether the viewer earned the reward. Start picks the platform's unit id, subscribes to the
 * reward and close events, and loads the first ad. Each close reports the result and loads the
 * next ad. isRewarded and resultCalback carry state from Show through the reward and close events.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobVideo : MonoBehaviour {
	public static AdmobVideo Instance;
	public bool IsDontDestroy;
	private RewardBasedVideoAd videoAd;
	private Action<bool> resultCalback;
	private bool isRewarded;

	[Header("Admob Setting")]
	public string adUnitIdIOS  = "YOUR_IOS_REWARDED_AD_UNIT_ID";   //리워드 동영상
	public string adUnitIdAndroid = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID"; //Interstitual

	[Header("Mediation Setting")]
	public bool isMediation = true;
	
	private string adUnitId = string.Empty;
	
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
			AppLovin.InitializeSdk();
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			adUnitId = adUnitIdIOS;
		} else {
			adUnitId = adUnitIdAndroid;
		}
		// RewardBasedVideoAd.Instance is shared, so OnDestroy only unsubscribes these handlers and
		// never destroys it.
		this.videoAd = RewardBasedVideoAd.Instance;
		this.videoAd.OnAdRewarded += OnAdRewarded;
		this.videoAd.OnAdClosed += OnAdClosed;
		var request = new AdRequest.Builder().Build();
		this.videoAd.LoadAd(request, this.adUnitId);

		Debug.Log ("Ready to video ads");
	}  

	private void OnDestroy() {
		if (this.videoAd != null) {
			this.videoAd.OnAdRewarded -= OnAdRewarded;
			this.videoAd.OnAdClosed -= OnAdClosed;
		}
	}

	public void Reload()
	{
		var request = new AdRequest.Builder().Build();
		this.videoAd.LoadAd(request, this.adUnitId);
	}

	/// <summary>
	/// State from earlier views is cleared first. If no ad is loaded, the callback gets false at
	/// once and is not stored, so OnAdClosed won't call it again.
	/// </summary>
	public void Show(Action<bool> callback)
	{
		resultCalback = null;
		isRewarded = false;

		if (this.videoAd.IsLoaded()) {
			resultCalback = callback;
			this.videoAd.Show ();
		} else {
			if (callback != null) {
				callback (false);
			}
		}
	}

	private void OnAdRewarded(object sender, Reward e) {
		isRewarded = true;
	} 

	/// <summary>
	/// Reports whether OnAdRewarded ran before the close, clears the callback so it fires
	/// once, then loads the next ad.
	/// </summary>
	private void OnAdClosed(object sender, EventArgs e) {

		if (resultCalback != null) {
			resultCalback (isRewarded);
			resultCalback = null;
		}

		Reload ();
	} 
}
