/*
 * Plays a one-shot tap hint. The pressed hand and a full circle appear, and the circle starts
 * fading toward 0.2 over half a second. At 0.2 seconds the open hand returns while the circle
 * fades out, and the run ends after a further half-second wait.
 */
using DG.Tweening;
using UnityEngine;

public class HandTapAnimCtrl : MonoBehaviour
{
	public SpriteRenderer hand;
	public SpriteRenderer handTap;
	public SpriteRenderer circle;

	Sequence sequence;
	void Awake()
	{
		float t = 0.5f;
		sequence = DOTween.Sequence();
		// Auto-kill is turned off so that Show can restart this same sequence every time and Stop
		// can pause it.
		sequence.SetAutoKill(false);
		sequence.AppendCallback(() => 
		{
			handTap.DOFade(1, 0);
			hand.DOFade(0, 0);
			circle.DOFade(1, 0);
		});
		sequence.Append(circle.DOFade(0.2f, t));
		sequence.Join(DOTween.Sequence().AppendInterval(t - 0.3f).AppendCallback(() => 
			{
				handTap.DOFade(0, 0);
				hand.DOFade(1, 0);
				circle.DOFade(0, 0.3f);
			}));
		sequence.AppendInterval(t);
	}
	
	public void Show()
	{
		handTap.DOFade(0, 0);
		circle.DOFade(0, 0);
		hand.DOFade(1, 0);
		sequence.Restart();
	}
	
	public void Stop()
	{
		sequence.Pause();
		handTap.DOFade(0, 0.4f);
		circle.DOFade(0, 0.4f);
		hand.DOFade(0, 0.4f);
	}
}
