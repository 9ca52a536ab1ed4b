/*
 * Congratulations popup that shows the number reached and fades in from half opacity over one
 * second. It closes on OK, or when the InterstitialAdClosed event fires while it is enabled.
 * Closing hides it and puts the battle back into its waiting-to-start mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuCongratsCtrl : MenuBaseCtrl 
{
	public Text congratsTxt;
	public Text speedUpTxt;
	public GameObject popup;
	public GameObject loading;
	public CanvasGroup canvasGroup;

	private void OnEnable()
	{
		EventCtrl.Instance.AddListener("InterstitialAdClosed", OnEvent_InterstitialAdClosed);
	}

	private void OnDisable()
	{
		EventCtrl.Instance.RemoveListener("InterstitialAdClosed", OnEvent_InterstitialAdClosed);
	}

	public void OnEvent_InterstitialAdClosed(object sender, object data)
	{
		Close();
	}
	
	public void Show(int num, bool isSpeedUp)
	{
		popup.SetActive(true);
		loading.SetActive(false);
		// Activating the object runs OnEnable, which registers the ad-closed listener before the
		// fade starts.
		gameObject.SetActive(true);
		congratsTxt.text = "Congratulations!\nYou have achieved " + num + ".";
		speedUpTxt.gameObject.SetActive(false);

		canvasGroup.alpha = 0.5f;
		canvasGroup.DOFade(1, 1);
	}
	
	private void Close()
	{
		gameObject.SetActive(false);
		BattleCtrl.Instance.ToWaittingStartMode();
	}
	
	public void OnClickOK()
	{
		Close();
	}
}
