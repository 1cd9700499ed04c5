/*
 * Drives the free-gold button: each frame it polls GameManager for availability and shows the
 * countdown while gold is unavailable. Interactivity, icon tween and contents are switched only
 * when availability changes. Clicking claims the gold through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeGoldButton : MonoBehaviour
{
	// UI
	public Text textRemainTime;
	public Text textGoldValue;
	public GameObject buttonContents;
	public Tween iconTween;
	
	private Button button;
	
	private bool isAvailable = false;
	private bool isChange = true;
	
	void Start ()
	{
		if(button == null) {
			button = GetComponent<Button>();
		}
		
		if(button != null) {
			button.onClick.AddListener(GetFreeGold);
		}
		
		InitButton();
	}
	
	void Update ()
	{
		if(GameManager.Instance!= null) {
			isAvailable = GameManager.Instance.IsAvailableFreeGold();
			UpdateUI();
		}
	}
	
	private void InitButton()
	{
		if(GameManager.Instance!= null) {	
			isAvailable = GameManager.Instance.IsAvailableFreeGold();
			
			if(button != null) {
				button.interactable = isAvailable;
			}
			
			if(textGoldValue != null) {
				textGoldValue.text = GameManager.Instance.FreeGoldValue.ToString();
			}
				
			UpdateUI(true);
		}
	}
	
	/// <summary>
	/// isChange holds the availability last applied, so button, tween and contents change once per
	/// flip, such as true to false, unless InitButton forces it.
	/// </summary>
	private void UpdateUI(bool isForce = false)
	{
		if(!isAvailable) {
			if(textRemainTime != null) {
				textRemainTime.gameObject.SetActive(true);
				textRemainTime.text = GameManager.Instance.GetRemainTime();
			}
		} else {
			if(textRemainTime != null) {
				// Resets the text to zero time with a smaller rich-text tail before hiding it.
				textRemainTime.text = string.Format("{0}:{1:00}.<size=24>{2:00}</size>", 0, 0, 0);
				textRemainTime.gameObject.SetActive(false);
			}
		}
		
		if(isChange != isAvailable || isForce) {
			if(button != null) {
				button.interactable = isAvailable;
			}
			
			if(iconTween != null) {
				iconTween.enabled = isAvailable;
				if(!isAvailable) {
					iconTween.transform.localScale = Vector3.one;
				}
			}
			
			if(buttonContents != null) {
				buttonContents.SetActive(isAvailable);
			}
			
			isChange = isAvailable;
		}
	}
	
	public void GetFreeGold()
	{
		if(isAvailable && GameManager.Instance != null) {
			GameManager.Instance.GetFreeGold();
			
			// Re-read at once so a second call before the next Update cannot claim again.
			isAvailable = GameManager.Instance.IsAvailableFreeGold();
			
			GameManager.PlayGetGoldSound();
		}
	}
		
}
