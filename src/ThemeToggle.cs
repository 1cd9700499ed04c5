/*
 * Binds a Toggle to a theme index: Start resolves -1 to the last theme, registers SelectTheme and
 * turns on the toggle of the current theme; switching a toggle on asks GameManager to change
 * theme.
 */
using UnityEngine;

using UnityEngine.UI;

//====================================================================================
/// <summary>
/// <para>시작화면에서 테마 변경을 위한 토글 버튼</para>
/// <para>테마 화면에서 사용한다.</para>
/// <para>토글의 상태 변경을 감지하여 테마를 변경한다.</para>
/// </summary>
//====================================================================================

public class ThemeToggle : MonoBehaviour
{
	public int themeIndex;

	private Toggle toggle;
	//====================================================================================
	void Start()
	{
		if (toggle == null)
		{
			toggle = GetComponent<Toggle>();
		}

		if (themeIndex == -1)
		{
			themeIndex = GameManager.Instance.Themes.Count - 1;
		}

		if (toggle != null)
		{
			toggle.onValueChanged.AddListener(this.SelectTheme);
			
			// Setting isOn after AddListener can fire SelectTheme, which plays the sound but skips
			// SetTheme as the index already matches.
			if (themeIndex == GameManager.Instance.GetThemeIndex())
			{
				toggle.isOn = true;
			}
		}
	}
	//--------------------------------------------------------------------------------------------------
	public void SelectTheme(bool selected)
	{
		// Plays on every change, including switch-off.
		GameManager.PlayButtonSound();

		if (selected == true)
		{
			if (GameManager.Instance != null)
			{
				if (themeIndex != GameManager.Instance.GetThemeIndex())
				{
					GameManager.Instance.SetTheme(themeIndex);
				}
			}
		}
	}
}
