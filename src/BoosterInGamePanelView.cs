/*
 * Switches an in-game boosters panel between open and closed and tells a listener after each
 * switch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoosterInGamePanelView : MonoBehaviour
{
	public Action<bool> onShowStateChanged;

	public Button openBtn;
	public Button closeBtn;
	public Image openBtnIcon;
	public GameObject boostersListView;

	public void Close()
	{
		SetState(false);
	}

	public void Show()
	{
		SetState(true);
	}

	public void SetOpenBtnIcon(Sprite icon)
	{
		openBtnIcon.sprite = icon;
	}

	/// <summary>
	/// Only one of the open and close buttons is visible at a time, and the list is visible exactly
	/// when the panel is open. The listener is called on every call, even if the state did not
	/// change.
	/// </summary>
	void SetState(bool opened)
	{
		openBtn.gameObject.SetActive(!opened);
		closeBtn.gameObject.SetActive(opened);
		boostersListView.SetActive(opened);
		if (onShowStateChanged != null)
		{
			onShowStateChanged(opened);
		}
	}
}
