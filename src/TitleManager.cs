using UnityEngine;
using System.Collections;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

using UnityEngine.UI;
using System;

//====================================================================================
/// <summary>
/// <para>시작화면을 담당한다.</para>
/// <para>버튼의 클릭 이벤트에 대한 처리를 담당한다.</para>
/// </summary>
//====================================================================================

public class TitleManager : MonoBehaviour
{
	public GameObject playButton;
	public GameObject loginButton;
	public GameObject rankButton;
	public GameObject deleteButton;
	public GameObject crossApps;
	public GameObject[] gamecenter;
	public GameObject cafeButton;
	public Image background;

	public Tween sceneOpenCover = null;
	public Tween sceneCloseCover = null;
	
	private GameManager gameManager;
	//====================================================================================
	// Use this for initialization
	IEnumerator Start()
	{
		if (sceneOpenCover != null)
		{
			sceneOpenCover.gameObject.SetActive(true);
		}
		
		if (crossApps != null)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				crossApps.SetActive(true);
			}
			else
			{
				crossApps.SetActive(false);
			}
		}

		while (GameManager.Instance == null)
		{
			yield return null;
		}
		
		if (gameManager == null)
		{
			gameManager = GameManager.Instance;
		}

		GameManager.Instance.actionUpdateTheme += this.UpdateBackground;

		// Init data
		while (gameManager.IsInitialize() == false)
		{
			yield return null;
		}

		if (playButton != null)
		{
			playButton.SetActive(true);
		}
		
		if (sceneOpenCover != null)
		{
			sceneOpenCover.CompleteAction = delegate
			{
				sceneOpenCover.gameObject.SetActive(false);
			};
		}
		
		// Gamecenter
		if (gamecenter != null && gamecenter.Length > 1)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				gamecenter[0].SetActive(true);
				gamecenter[1].SetActive(false);
			}
			else
			{
				gamecenter[0].SetActive(false);
				gamecenter[1].SetActive(true);
			}
		}

		if (cafeButton != null)
		{
			if (Application.systemLanguage == SystemLanguage.Korean)
			{
				cafeButton.SetActive(true);
			}
			else
			{
				cafeButton.SetActive(false);
			}
		}
		
		if (gameManager != null)
		{
			gameManager.SetSceneName("Title");
		}

		InitLoginButton();

		UpdateBackground(GameManager.Instance.GetThemeIndex());

		ShowInterstitial();
	}
	//--------------------------------------------------------------------------------------------------
	private void ShowInterstitial()
	{
		if (GameManager.Instance != null)
		{
			int playCount = GameManager.Instance.GetPlayCount();

			if (playCount != 0 && playCount % 5 == 0)
			{
				if (AdmobInterstitial.Instance != null)
				{
					AdmobInterstitial.Instance.ShowAD();
				}
				
				Debug.Log("Show Interstitial ADs");
			}
		}
	}
	//--------------------------------------------------------------------------------------------------
	void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.actionUpdateTheme -= this.UpdateBackground;
		}
	}
	//--------------------------------------------------------------------------------------------------
	private void InitLoginButton()
	{
		if (gameManager != null)
		{
			bool isLogin = gameManager.IsLogin();

			if (loginButton != null)
			{
				loginButton.SetActive(!isLogin);
			}
			if (rankButton != null)
			{
				rankButton.SetActive(isLogin);
			}
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void Play(int row)
	{
		if (sceneCloseCover != null)
		{
			sceneCloseCover.CompleteAction = delegate
			{
				if (gameManager != null)
				{
					gameManager.MoveGame(row);
				}
			};
			
			sceneCloseCover.gameObject.SetActive(true);
		}
		else
		{
			if (gameManager != null)
			{
				gameManager.MoveGame(row);
			}
		}
		
		GameManager.PlayPlaySound();
	}
	//--------------------------------------------------------------------------------------------------
	public void FacebookLogin()
	{
		GameManager.PlayButtonSound();
		
		// Login Facebook
		if (gameManager != null)
		{
			if (loginButton != null)
			{
				loginButton.SetActive(false);
			}
			
			gameManager.LoginSocial(
				delegate(bool isLogin)
				{
					if (loginButton != null)
					{
						loginButton.SetActive(!isLogin);

						Debug.Log("Social Login : " + isLogin);
					}
					if (rankButton != null)
					{
						rankButton.SetActive(isLogin);
					}
					if (Application.isEditor)
					{
						if (deleteButton != null)
						{
							deleteButton.SetActive(isLogin);
						}
					}
				}
			);
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void FacebookLogout()
	{
		GameManager.PlayButtonSound();
		
		// Logout Facebook
		if (gameManager != null)
		{
			gameManager.Logout();
			
			if (loginButton != null)
			{
				loginButton.SetActive(true);
			}
			if (rankButton != null)
			{
				rankButton.SetActive(false);
			}
			
			if (Application.isEditor)
			{
				if (deleteButton != null)
				{
					deleteButton.SetActive(false);
				}
			}
		}
	}

	//--------------------------------------------------------------------------------------------------
	public void DeleteScore(bool isAll)
	{
		if (gameManager != null)
		{			
			if (gameManager.IsLogin() == true)
			{
				FBShare.DeleteScore(isAll);
			}
		}
	}
	//--------------------------------------------------------------------------------------------------
	private void UpdateBackground(int index)
	{
		ThemeInfo theme = GameManager.Instance.GetTheme();
		
		if (theme != null && background != null && theme.Title != null)
		{
			background.sprite = theme.Title;
			background.type = Image.Type.Tiled;
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void CompanyAPPs()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string artistId = "000000000";

			if (iOSVersion >= 7.0f)
			{
				Application.OpenURL(string.Format("itms-apps://itunes.apple.com/artist/id{0}", artistId));
			}
			else
			{
				Application.OpenURL(string.Format("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewArtist?id={0}", artistId));
			}
		}
		else
		{
			Application.OpenURL("market://search?q=pub:PELREZA");
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void ShowNaverCafe()
	{
		GLink.sharedInstance().executeHome();
	}
	//--------------------------------------------------------------------------------------------------
	public void ShowGamecenter()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.ShowLeaderboard();
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void ShowAchievement()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.ShowAchievement();
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void PlayButtonSound()
	{
		GameManager.PlayButtonSound();
	}
	//--------------------------------------------------------------------------------------------------
	public void InviteFriends()
	{
		string text = string.Empty; 
		if (Application.systemLanguage == SystemLanguage.Korean)
		{
			text = string.Format("나의 최고기록({0})에 도전해보세요!", GameManager.Instance.GetScore());
		}
		else
		{
			text = string.Format("Try to challenge my best score. ({0})", GameManager.Instance.GetScore());
		}
		
		FBGraph.InviteFriends(text);
	}
	//-----------------------------------------------------------------------------
	public static float iOSVersion
	{
		get
		{
			float version = -1;

			string ver = UnityEngine.SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			int dot = ver.IndexOf('.');
			string major = dot > 0 ? ver.Substring(0, dot) : ver;
			float.TryParse(major, out version);
			return version;
		}
	}
}
