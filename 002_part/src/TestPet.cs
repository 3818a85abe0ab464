/*
 * A tip panel that, while enabled, shows a ten-second hint and a click prompt and slows game time.
 * Update keeps lowering Time.timeScale while the slow flag is set, and counts the hint down in
 * real time. OnClose clears the flag and restores normal time.
 */
using UnityEngine;
using pet_system;

public class TestPet : MonoBehaviour
{
	public static string Name = "TestPetPanel";


	public UILabel contentLabel;
	public GameObject textPanel;
	public void Show()
	{
		Debug.Log ("Show");
		UIManager.instance.ShowPanel(Name);
	}

	private float timer;
	private bool isTimeSlow = false;
	public bool IsTimeSlow
	{
		get { return isTimeSlow; }
		set { isTimeSlow = value; }
	}
	private float duration;

	private Camera mainCamera;

	public GameObject clickTarget;
	public GameObject clickPanel;

	private bool showTip;
	private float showTipTime;
	void OnEnable()
	{
		// The static instance points to whichever panel was enabled last.
		instance = this;
		mainCamera = Camera.mainCamera;
		ShowTip ("点击小手指，可以释放技能，穿越障碍！", 10);
		ShowClick ();
		isTimeSlow = true;
	}
	void Update()
	{
		if (isTimeSlow)
		{
			if (Time.timeScale > 0)
			{
				// deltaTime is scaled, so each step shrinks as time slows; at timeScale 1 and 60
				// fps the first step lowers it by about 0.0056.
				Time.timeScale -= (Time.deltaTime / 3);
			}
		}

		if (showClick)
		{
			// The click panel is re-activated every frame while showClick is set.
			if( !clickPanel.activeSelf) clickPanel .SetActive(true);
		}

		if (showTip)
		{
			// Real time, since the slowdown takes timeScale towards zero.
			showTipTime -= Time.unscaledDeltaTime;
			if (showTipTime < 0)
			{
				showTip = false;
				textPanel.SetActive(false);
			}
		}
	}

	public void OnClose()
	{
		isTimeSlow = false;
		// Resets timeScale to 1 because Update has been lowering it.
		Time.timeScale = 1;
		UIManager.instance.HidePanel(Name);
	}

	public static TestPet instance;

	private Vector3 clickPos;
	private bool showClick;

	public void ShowClick()
	{
		showClick = true;

		textPanel.SetActive(true);
	}

	public void ShowTip(string tipString, float time)
	{
		textPanel.SetActive(true);
		showTip = true;
		contentLabel.text = tipString;
		showTipTime = time;

	}
}
