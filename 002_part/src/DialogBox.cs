/*
 * Slides a speech box in from one of four preset positions to x = 0, holds it for a set time, then
 * slides it back out and runs a callback or hides the panel. One TweenPosition is reused for both
 * directions, and animStatus tells its shared finish handler whether the box has just come in or
 * just gone out.
 */
using UnityEngine;
using System.Collections;

public class DialogBox : MonoBehaviour {
	public delegate void DialogBoxCallback();
	
	public const string Name="DialogBoxPanel";
	
	public static DialogBox instance;
	
	public UILabel boxContent;
	
	public float tweenPosDuration;
	/// <summary>
	/// Added on the first show and reused afterwards.
	/// </summary>
	private TweenPosition mTweenPos;
	private float mStay;
	private DialogBoxCallback mCallback;
	
	 /// <summary>
	///  0为没开始， 1是正在进入， 2是正在退出
	/// </summary>
	public int animStatus;
	
	public GameObject bigHead;
	public GameObject bossHead;
	
	public Vector3 upLPostion;
	public Vector3 downLPostion;
	public Vector3 upRPostion;
	public Vector3 downRleftPostion;
	
	public void Awake()
	{
		instance = this;
		animStatus = 0;
	}
	
	public void ShowDialogBoxPanel(string str, EnterDirection eDir, float delay, float stay, Speakers speaker, DialogBoxCallback callback = null){
		// Status is reset first, so an end-of-tween callback from an earlier show is ignored until
		// the new tween starts; an earlier show's pending slide-out is dropped.
		animStatus = 0;
		StopAllCoroutines();
		
		if(mTweenPos == null)
		{
			mTweenPos = this.gameObject.AddComponent<TweenPosition>();
		}
		
		mTweenPos.delay = delay;
		mTweenPos.duration = this.tweenPosDuration;
		// Clearing first keeps a single finish handler on the reused tween.
		mTweenPos.onFinished.Clear();
		mTweenPos.onFinished.Add(new EventDelegate(TweenPosEnterFinishDelegate));
		
		mStay = stay;
		mCallback = callback;
		
		boxContent.text = str;

		// Any speaker other than Boss or BigHead leaves both heads as they were.
		switch(speaker)
		{
			case Speakers.Boss:
				bigHead.SetActive(false);
				bossHead.SetActive(true);
				break;
			case Speakers.BigHead:
				bigHead.SetActive(true);
				bossHead.SetActive(false);
				break;
		}
		
		switch(eDir)
		{
			case EnterDirection.upLeft :
				mTweenPos.from = upLPostion;
				// For example, an upLPostion of (-800, 300, 0) slides to (0, 300, 0). The
				// transform is also placed at the start, so it sits there during the delay.
				mTweenPos.to = new Vector3(0, upLPostion.y, upLPostion.z);
				this.gameObject.transform.localPosition = upLPostion;
				break;
			case EnterDirection.upRight:
				mTweenPos.from = upRPostion;
				mTweenPos.to = new Vector3(0, upRPostion.y, upRPostion.z);
				this.gameObject.transform.localPosition = upRPostion;
				break;
			case EnterDirection.downleft:
				mTweenPos.from = downLPostion;
				mTweenPos.to = new Vector3(0, downLPostion.y, downLPostion.z);
				this.gameObject.transform.localPosition = downLPostion;
				break;
			case EnterDirection.downRight:
				mTweenPos.from = downRleftPostion;
				mTweenPos.to = new Vector3(0, downRleftPostion.y, downRleftPostion.z);
				this.gameObject.transform.localPosition = downRleftPostion;
				break;
		}
		mTweenPos.PlayForward();
		
		animStatus = 1;
	}
	
	private void TweenPosEnterFinishDelegate()
	{
		if(animStatus == 1)
		{
			// The delay is zeroed so the slide-out starts right after the stay time.
			mTweenPos.delay = 0;
			StartCoroutine(WaitOut(mStay));
		}
		else if(animStatus == 2)
		{
			// When a callback is given, hiding the panel is left to it.
			if(mCallback != null)
			{
				mCallback();
			}
			else
			{
				UIManager.instance.HidePanel(Name,false);
			}
		}
	}
	
	IEnumerator WaitOut(float time){
		yield return new WaitForSeconds(time);
				
		mTweenPos.PlayReverse();
		animStatus = 2;
	}
}
