/*
 * Shows and hides a window, and an optional filter behind it, through Open and Close; openFlag is
 * a property that calls one or the other. Open resets the auto-close timer and picks the title by
 * language. Update counts time only while the window is open and closes it after autoCloseTime
 * seconds. Close runs each closeFinishMethodList entry once per real close, because closing a
 * window that is already closed returns early.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 通知・確認用のウィンドウ。openFlag を立てると開き、下ろすと閉じる。
/// </summary>
public class MessageWindow : MonoBehaviour
{
	/// <summary>ウィンドウ本体</summary>
	public GameObject window;
	/// <summary>背面のフィルター（無いウィンドウもある）</summary>
	public GameObject fillter;
	/// <summary>本文ラベル</summary>
	public UILabel textMesh;
	/// <summary>タイトルラベル</summary>
	public UILabel titleLabel;
	/// <summary>
	/// Open picks one of these with MainManager.Japanese(false); they are used only when titleLabel
	/// is set.
	/// </summary>
	public string titleJp;
	public string titleEn;
	/// <summary>開いてから自動で閉じるまでの秒数（0なら閉じない）</summary>
	public float autoCloseTime;
	/// <summary>閉じ終わった時に呼ぶメソッド</summary>
	public List<CallMethod> closeFinishMethodList = new List<CallMethod>();

	/// <summary>
	/// open is the real state; SetActive keeps the window's active flag in step with it.
	/// </summary>
	private bool open;
	private string message = string.Empty;
	/// <summary>
	/// Seconds since the last Open; with autoCloseTime 3 the window closes on the first frame at or
	/// past 3 seconds.
	/// </summary>
	private float timer;

	/// <summary>開いているか。代入で開閉する</summary>
	public bool openFlag
	{
		get { return open; }
		set
		{
			if (value)
			{
				Open();
			}
			else
			{
				Close();
			}
		}
	}

	/// <summary>本文</summary>
	public string text
	{
		get { return message; }
		set
		{
			message = value;
			// The label is written at once, so textMesh must be assigned before text is set.
			textMesh.text = value;
		}
	}

	private void Start()
	{
		// 開かれていなければ閉じた状態で始める
		if (!open)
		{
			// If Open was called before the first frame, open is already true and the window keeps
			// showing.
			SetActive(false);
		}
	}

	private void Update()
	{
		if (open && autoCloseTime > 0f)
		{
			timer += Time.deltaTime;
			if (timer >= autoCloseTime)
			{
				Close();
			}
		}
	}

	public void Open()
	{
		open = true;
		// Opening a window that is already open restarts the countdown.
		timer = 0f;
		SetActive(true);
		if (titleLabel != null)
		{
			titleLabel.text = MainManager.Japanese(false) ? titleJp : titleEn;
		}
	}

	public void Close()
	{
		if (!open)
		{
			// The early return keeps the callbacks from running a second time when a closed window
			// is closed again.
			return;
		}
		open = false;
		SetActive(false);
		for (int i = 0; i < closeFinishMethodList.Count; i++)
		{
			closeFinishMethodList[i].Send();
		}
	}

	public bool GetWindowActiveInHierarchy()
	{
		return window.activeInHierarchy;
	}

	private void SetActive(bool active)
	{
		window.SetActive(active);
		// fillter may be null; only window is required.
		if (fillter != null)
		{
			fillter.SetActive(active);
		}
	}
}
