/*
 * Starts two endless yoyo tweens that move cubeA and cubeB by (-2, 2, 0) from where they start and
 * back again, one second each way.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{

	public Transform cubeA, cubeB;

	void Start()
	{
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // basic
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Generic getter/setter form giving cubeB the same motion as the DOMove shortcut.
        DOTween.To(() => { return cubeB.position; }, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

}
