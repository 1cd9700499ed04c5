/*
 * Keeps the title screen's theme button in step with the selected theme: Start subscribes
 * UpdateTheme to GameManager's actionUpdateTheme and applies the current index, OnDestroy
 * unsubscribes, and each update sets icon and button color from themes and the label from
 * GameManager.
 */
using UnityEngine;

using UnityEngine.UI;

//====================================================================================
/// <summary>
/// <para>시작화면에서 테마 버튼을 담당</para>
/// <para>버튼에 이미지와 문자열을 관리해 준다.</para>
/// </summary>
//====================================================================================

public class ThemeButton : MonoBehaviour
{
	public Image imageIcon;
	public Image imageButton;
	public Text textName;
	public GameObject popup;
	
	public ThemeSet[] themes;
	
	//====================================================================================
	void Start()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.actionUpdateTheme += this.UpdateTheme;

			UpdateTheme(GameManager.Instance.GetThemeIndex());
		}
	}
	//--------------------------------------------------------------------------------------------------
	void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			// Removing the handler keeps the event from calling this destroyed button.
			GameManager.Instance.actionUpdateTheme -= this.UpdateTheme;
		}
	}
	//--------------------------------------------------------------------------------------------------
	void UpdateTheme(int index)
	{
		if (themes != null)
		{
			// An index past the end leaves the button as it is; with three entries, index 3
			// returns here.
			if (themes.Length <= index)
			{
				return;
			}

			if (imageIcon != null)
			{
				imageIcon.sprite = themes[index].icon;
			}

			if (imageButton != null)
			{
				imageButton.color = themes[index].buttonColor;
			}

			if (textName != null)
			{
				if (GameManager.Instance != null)
				{
					// The label uses GameManager's current theme name, not an entry of themes.
					textName.text = GameManager.Instance.GetTheme().name;
				}
				else
				{
					textName.text = "Theme";
				}
			}
		}
	}
	//====================================================================================
	[System.Serializable]
	public class ThemeSet
	{
		public Sprite icon;
		public Color buttonColor = Color.white;
	}
}
