/*
 * Continue offer that counts down. On enable it picks the ad revive button, resets a ten-second
 * counter and the radial timer, and then brings the background, the revive button with its timer,
 * and the close button into view one after another. Two coroutines drive the countdown: an integer
 * counter that ends the game at zero, and a per-frame fill of the timer image, both paused while
 * the waiting panel is shown. A rewarded video event or the continue button resumes the battle;
 * the close button or the timeout ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuContinueCtrl : MenuBaseCtrl 
{
	public GameObject withAdsBtn;
	public GameObject freeAdsBtn;
	public GameObject waitingPanel;
	public Image filledTimerImage;
	public GameObject noAdsToShow;
	
	public GameObject bg;
	public GameObject closeBtn;
	
	const int TimeCount = 10;
	int counterValue;
	GameObject reviveBtn;
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public override void ApplyCurThemeAdditionalWork()
	{
		filledTimerImage.color = ThemeCtrl.Instance.CurTheme.continueColor;
	}

	private void OnEnable()
	{
		EventCtrl.Instance.AddListener("VideoAdsRewarded", OnEvent_VideoRewarded);

		// useFreeBtn is fixed at false, so the ad button is always the revive button.
		bool useFreeBtn = false;

		freeAdsBtn.SetActive(useFreeBtn);
		withAdsBtn.SetActive(!useFreeBtn);
		reviveBtn = useFreeBtn ? freeAdsBtn : withAdsBtn;

		waitingPanel.SetActive(false);
		noAdsToShow.SetActive(false);
		filledTimerImage.fillAmount = 1;
		SetCounter(TimeCount);
		
		StartCoroutine(CoroutineAnimateShow());
	}
	
	private void OnDisable()
	{
		EventCtrl.Instance.RemoveListener("VideoAdsRewarded", OnEvent_VideoRewarded);
	}

	/// <summary>
	/// After enable, the background appears at 0.5 seconds, the revive button and both countdowns
	/// start at 1.1 seconds, and the close button appears at 1.9 seconds.
	/// </summary>
	IEnumerator CoroutineAnimateShow()
	{
		bg.SetActive(false);
		reviveBtn.SetActive(false);
		closeBtn.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		bg.SetActive(true);
		ActionUtil.SetUIOpacity(bg, 0);
		ActionUtil.FadeUI(this, bg, 0.2f, 1, 0);

		yield return new WaitForSeconds(0.6f);
		filledTimerImage.transform.parent.gameObject.SetActive(true);
		reviveBtn.SetActive(true);
		ActionUtil.SetUIOpacity(reviveBtn, 0);
		ActionUtil.FadeUI(this, reviveBtn, 0.2f, 1, 0);

		StartCoroutine(CoroutineCounting());
		StartCoroutine(CoroutineFillTimerImage());

		yield return new WaitForSeconds(0.8f);
		closeBtn.SetActive(true);
		ActionUtil.SetUIOpacity(closeBtn, 0);
		ActionUtil.FadeUI(this, closeBtn, 0.2f, 1, 0);
	}
	
	IEnumerator CoroutineCounting()
	{
		// The loop checks and then waits a second, so starting from 10 the game ends about ten
		// seconds after counting begins; while the waiting panel is up, the counter holds but
		// polling goes on.
		while(counterValue > 0)
		{
			if(!waitingPanel.activeSelf)
			{
				SetCounter(counterValue - 1);
			}
			
			yield return new WaitForSeconds(1);
		}
		
		EndGame();
	}
	
	IEnumerator CoroutineFillTimerImage()
	{
		float tCounter = TimeCount;
		while(tCounter > 0)
		{
			if(!waitingPanel.activeSelf)
			{
				// Drains over TimeCount seconds of frame time, and clamps fillAmount at 0 because
				// the last frame can go past zero.
				tCounter -= Time.deltaTime;
				filledTimerImage.fillAmount = Mathf.Max(tCounter / TimeCount, 0);
			}

			yield return null;
		}
	}
	
	private void SetCounter(int value)
	{
		counterValue = value;
	}
	
	public void OnEvent_VideoRewarded(object sender, object data)
	{
		ContinueGame();
	}
	
	void ContinueGame()
	{
		// Deactivating the object also stops its running coroutines, so the countdown cannot call
		// EndGame afterwards.
		gameObject.SetActive(false);
		BattleCtrl.Instance.Continue();
	}
	
	public void EndGame()
	{
		gameObject.SetActive(false);
		BattleCtrl.Instance.GameOver();
	}

	public void OnTouchBtn_WatchAds()
	{
		// If a video is ready, the waiting panel hides the timer and pauses the countdown until
		// the rewarded event arrives; otherwise a no-ads notice scales in and the countdown keeps
		// running.
		if(AdCtrl.Instance.IsRewardedVideoAvaiable())
		{
			AdCtrl.Instance.ShowRewardVideo(true);
			waitingPanel.SetActive(true);
			reviveBtn.SetActive(false);
			filledTimerImage.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			noAdsToShow.SetActive(true);
			noAdsToShow.transform.localScale = Vector3.zero;
			ActionUtil.ScaleUI(this, noAdsToShow, Vector3.one, 0.2f, 1);
		}
	}

	public void OnTouchBtn_Close()
	{
		EndGame();
	}

	public void OnTouchBtn_YesContinue()
	{
		ContinueGame();
	}
}
