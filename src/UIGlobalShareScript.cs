/*
 * Slides a share panel between its starting anchored position and targetShowPosition using
 * 0.2-second DOTween moves; the close button slides it back, and the share button hands off to the
 * UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

/// <summary>
/// 显示分享的页面
/// </summary>
public class UIGlobalShareScript : MonoBehaviour {
	public Button shareButton;
	public Button closeButton;

	private Vector2 m_initPos;
	public Vector2 targetShowPosition;
	private RectTransform m_rectTransform;

	private void Awake()
	{
		shareButton.onClick.AddListener (ShareButtonDown);
		closeButton.onClick.AddListener (CloseButtonDown);
		m_rectTransform = GetComponent<RectTransform> ();
		// Close returns the panel to this position, captured in Awake before any tween runs.
		m_initPos = m_rectTransform.anchoredPosition;
	}

	public void Show()
	{
		// Stops any slide still running, so a quick Show after Close doesn't fight over the
		// position.
		m_rectTransform.DOKill ();
		m_rectTransform.DOAnchorPos (targetShowPosition, 0.2f).SetEase (Ease.OutQuad);
	}

	public void Close()
	{
		m_rectTransform.DOKill ();
		m_rectTransform.DOAnchorPos (m_initPos, 0.2f).SetEase (Ease.InQuad);
	}

	void ShareButtonDown()
	{
		GameControllerScript.Instance.uiManager.clickShare ();
	}

	void CloseButtonDown()
	{
		Close ();
	}
}
