using UnityEngine;
using System.Collections;

using System.Globalization;
using System.IO;
using System.Text;
using LitJson;

using UnityEngine.UI;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

[System.Serializable]
public class BackupData
{
	public int ballCount;
	public string ballPosition;
	public BrickData brickData;
	public int reviveCount;
	public bool isReviveAds;
}

[System.Serializable]
public class BrickData
{
	public int rowCount;
	public BrickDataInfo[] bricks;
}

[System.Serializable]
public class BrickDataInfo
{
	public int type;
	public int hp;
	public string position;
	public int etc;
}

public class StageManager : MonoBehaviour
{
	[Header("Managers")]
	public BrickManager brickManager;
	public BallManager ballManager;
	public Shooter shooter;

	[Header("UI Setting")]
	public ResultPopup resultPopup;
	public RatePopup ratePopup;
	public GameObject speedButton;
	public Image backgroundUI;
	public Image backgroundGame;
	public GameObject eventDog;

	public Tween sceneOpenCover = null;

	[Header("Speed Setting")]
	[Range(1.0f, 2.0f)]
	public float maxSpeed = 1.5f;

	private int ballCount = 1;
	private int reviveCount = 0;
	private int revivePrice = 100;
	private bool isSpeedUp = false;
	private bool isReviveAds = false;

	private ThemeInfo theme = null;

	private BackupData backupData;
	//====================================================================================
	IEnumerator Start()
	{
		if (sceneOpenCover != null)
		{
			sceneOpenCover.CompleteAction = delegate
			{
				sceneOpenCover.gameObject.SetActive(false);
			};
			
			sceneOpenCover.gameObject.SetActive(true);
		}

		InitData();

		yield return StartCoroutine("CheckDog");
	}
	//====================================================================================
	private void InitData()
	{
		reviveCount = 0;
		if (GameManager.Instance != null)
		{
			revivePrice = GameManager.Instance.RevivePrice;
			GameManager.Instance.SetSceneName("Game");
		}
		else
		{
			ballCount = MD5Value.Instance.SetInt("Ball", 1);
		}
		isSpeedUp = false;
		Time.timeScale = 1.0f;
		isReviveAds = false;
		
		HideSpeedButton();
		UpdateTheme();

		LoadState();
	}
	//--------------------------------------------------------------------------------------------------
	private void LoadState()
	{
		string path = Application.persistentDataPath + "/Backup.dat";
		
		backupData = null;
		if (File.Exists(path))
		{
			byte[] bytes = File.ReadAllBytes(path);
			string json = Encoding.Unicode.GetString(bytes);
			if (!string.IsNullOrEmpty(json))
			{				
				backupData = LitJson.JsonMapper.ToObject<BackupData>(json);
			}
		}

		if (backupData != null)
		{
			ballCount = MD5Value.Instance.SetInt("Ball", backupData.ballCount);

			// Bricks
			if (GameManager.Instance != null)
			{
				if (brickManager != null)
				{
					brickManager.Init(GameManager.Instance.startRow, backupData.brickData);
				}
			}
			else
			{
				if (brickManager != null)
				{
					brickManager.Init(1, backupData.brickData);
				}
			}

			// Ball
			if (ballManager != null)
			{
				string[] pos = backupData.ballPosition.Split(new char[] {','});
				if (pos != null && pos.Length > 1)
				{
					ballManager.SetPosition(new Vector2(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture)));
				}
			}
			
			// data
			reviveCount = backupData.reviveCount;
			if (reviveCount < 0)
			{
				reviveCount = 0;
			}
			isReviveAds = backupData.isReviveAds;

			if (GameManager.Instance != null)
			{
				GameManager.Instance.SetBall(ballCount);
			}
			
			if (shooter != null)
			{
				shooter.Init();
			}
		}
		else
		{
			// ball
			ballCount = MD5Value.Instance.SetInt("Ball", GameManager.Instance != null ? GameManager.Instance.startRow : 1);
		
			// bricks
			reviveCount = 0;
			isReviveAds = false;
			if (GameManager.Instance != null)
			{
				GameManager.Instance.AddPlayCount();
				
				if (brickManager != null)
				{
					brickManager.Init(GameManager.Instance.startRow, null);
					brickManager.CreateBricks();
				}
			}
			else
			{
				if (brickManager != null)
				{
					brickManager.Init(1, null);
					brickManager.CreateBricks();
				}
			}

			if (GameManager.Instance != null)
			{
				GameManager.Instance.SetBall(ballCount);
			}
		}
	}
	//--------------------------------------------------------------------------------------------------
	private void SaveState()
	{
		string path = Application.persistentDataPath + "/Backup.dat";
		
		backupData = new BackupData();
		if (shooter != null)
		{
			backupData.ballCount = ballCount;
		}
		if (ballManager != null)
		{
			backupData.ballPosition = string.Format(CultureInfo.InvariantCulture, "{0},{1}", ballManager.GetPosition().x, ballManager.GetPosition().y);
		}
		if (brickManager != null)
		{
			backupData.brickData = brickManager.GetBackupData();
		}
		backupData.reviveCount = reviveCount;
		backupData.isReviveAds = isReviveAds;
		
		string json = LitJson.JsonMapper.ToJson(backupData);
		if (!string.IsNullOrEmpty(json))
		{		
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
			File.WriteAllBytes(path, bytes);
		}
	}
	//--------------------------------------------------------------------------------------------------
	private void DeleteState()
	{
		string path = Application.persistentDataPath + "/Backup.dat";
		if (File.Exists(path))
		{			
			File.Delete(path);
		}
	}
	//--------------------------------------------------------------------------------------------------
	public ThemeInfo GetTheme()
	{
		return theme;
	}
	//--------------------------------------------------------------------------------------------------
	public void UpdateTheme(bool isReset = false)
	{
		if (GameManager.Instance != null)
		{
			theme = GameManager.Instance.IsShuffleTheme() ? GameManager.Instance.GetShuffleTheme() : GameManager.Instance.GetTheme();
		}
		if (theme != null)
		{
			if (backgroundUI != null && theme.UI != null)
			{
				backgroundUI.sprite = theme.UI;
			}
			if (backgroundGame != null && theme.Game != null)
			{
				backgroundGame.sprite = theme.Game;
			}
			if (brickManager != null)
			{
				brickManager.SetTheme(theme.brick, theme.bonus, theme.bonusDummy);
			}
			if (ballManager != null)
			{
				ballManager.SetTheme(theme.ball);
			}
			if (shooter != null)
			{
				shooter.SetTheme(theme.ballStart, theme.ballMark, theme.guideStart, theme.guideEnd);
			}
		}
	}
	//--------------------------------------------------------------------------------------------------
	private IEnumerator CheckDog()
	{
		float time = Time.realtimeSinceStartup;

		while (true)
		{
			if (Time.realtimeSinceStartup - time >= 180.0f && eventDog != null)
			{
				eventDog.SetActive(true);

				while (eventDog.activeSelf == true)
				{
					yield return new WaitForEndOfFrame();
				}

				time = Time.realtimeSinceStartup;
				continue;
			}
			
			yield return null;
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void PlayGame()
	{
		if (shooter != null)
		{
			shooter.Init();
		}

		SaveState();
	}
	//--------------------------------------------------------------------------------------------------
	public void NextStage()
	{
		isSpeedUp = false;
		Time.timeScale = 1.0f;
		HideSpeedButton();
		
		if (brickManager != null)
		{
			brickManager.CreateBricks();
		}

		if (GameManager.Instance != null)
		{
			GameManager.Instance.SetBall(ballCount);
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void GameOver()
	{
		Debug.Log("GameOver!!!");

		HideSpeedButton();
		
		int score = brickManager.GetRowCount();
		
		// Save score
		if (GameManager.Instance != null)
		{
			GameManager.Instance.SetScore(score, true);
			GameManager.Instance.SetBall(ballCount);
		}
		
		// Result Popup
		if (resultPopup != null)
		{
			resultPopup.Show(this);
			
			if (GameManager.Instance != null)
			{
				bool isReview = GameManager.Instance.IsAvailableReview(score);
				
				if (isReview && ratePopup != null)
				{
					ratePopup.Show();
				}
			}
		}
		else
		{
			Restart();
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void Restart()
	{
		reviveCount = 0;
		isSpeedUp = false;
		Time.timeScale = 1.0f;
		isReviveAds = false;
		
		HideSpeedButton();
		
		// Reset Ball Count
		ballCount = MD5Value.Instance.SetInt("Ball", 1);
		
		// Remove Bricks
		if (brickManager != null)
		{
			brickManager.RemoveAllBricks();
		}
		
		// Remove Balls
		if (ballManager != null)
		{
			ballManager.RemoveBalls();
		}
		
		// Count
		if (GameManager.Instance != null)
		{
			GameManager.Instance.AddPlayCount();
		}
		
		DeleteState();
		
		NextStage();
	}
	//--------------------------------------------------------------------------------------------------
	public bool Revive()
	{
		bool isResult = false;

		// Spend Gold
		if (GameManager.Instance != null)
		{
			isResult = GameManager.Instance.SpendGold(GetRevivePrice());
		}
		
		// Revive!!
		if (isResult == true)
		{
			reviveCount++;
			
			if (brickManager != null)
			{
				brickManager.ReviveBricks();
			}

			return true;
		}
	
		return false;
	}
	//--------------------------------------------------------------------------------------------------
	public void ReviveAds(System.Action<bool> callback = null)
	{
		if (isReviveAds == false && GameManager.Instance != null)
		{
			GameManager.Instance.ShowVideoADs(
				delegate(bool isResult)
				{
					isReviveAds = isResult;

					// Revive!!
					if (isResult == true)
					{
						if (brickManager != null)
						{
							brickManager.ReviveBricks();
						}
					}

					if (callback != null)
					{
						callback(isResult);
					}
				}
				);
		}
		else
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}
	//--------------------------------------------------------------------------------------------------
	public bool IsReviveAds()
	{
		return isReviveAds;
	}
	//--------------------------------------------------------------------------------------------------
	public int GetRevivePrice()
	{
		return revivePrice * (int)Mathf.Pow(2.0f, reviveCount);
	}
	//--------------------------------------------------------------------------------------------------
	public void AddBall()
	{
		ballCount = MD5Value.Instance.AddToInt("Ball", 1);
	}
	//--------------------------------------------------------------------------------------------------
	public int GetBallCount()
	{
		ballCount = MD5Value.Instance.GetInt("Ball");
		
		return ballCount;
	}
	//--------------------------------------------------------------------------------------------------
	public bool IsSpeedUp()
	{
		return isSpeedUp;
	}
	//--------------------------------------------------------------------------------------------------
	public void SpeedUp(bool isUp)
	{
		isSpeedUp = isUp;
		
		if (isSpeedUp == true)
		{
			Time.timeScale = maxSpeed;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}
	//--------------------------------------------------------------------------------------------------
	public bool SpeedUpToggle()
	{
		isSpeedUp = !isSpeedUp;
		
		if (isSpeedUp == true)
		{
			Time.timeScale = maxSpeed;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
		
		return isSpeedUp;
	}
	//--------------------------------------------------------------------------------------------------
	public void ShowSpeedButton()
	{
		if (speedButton != null)
		{
			speedButton.SetActive(true);
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void HideSpeedButton()
	{
		if (speedButton != null)
		{
			speedButton.SetActive(false);
		}
	}
}
